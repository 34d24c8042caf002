/*
 * Holds the filter criteria for the all-weight-sets list and decides, per weight set, whether it
 * passes them. Each criterion is a ViewModelProperty that the constructor wires to two handlers:
 * one raises this model's own AfterChange, so the list can re-run MatchesFilter, and one forwards
 * ElementChanged up with this model included. The weight-system flag also refreshes the cached
 * _weightSystem before raising, so MatchesFilter reads the new system. Dispose removes the same
 * handler pairs that the constructor added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets
{
	public class AllWeightSetFilterModel : IChangeable, IChangeableElement, IDisposable
	{
		/// <summary>
		/// Subscribers are stored in _eventSource rather than a plain delegate field, and every
		/// criterion change reaches them through Raise.
		/// </summary>
		public event EventHandler<AfterChangeEventArgs> AfterChange
		{
			add { _eventSource.Subscribe(value); }
			remove { _eventSource.Unsubscribe(value); }
		}

		public static IEnumerable<WeightSetClassInfo> Classes { get { return WeightSetClassInfo.Collection; } }

		private readonly WeakEventSource<AfterChangeEventArgs> _eventSource = new WeakEventSource<AfterChangeEventArgs>();

		/// <summary>
		/// Cached copy of UseAvoirdupoisSystem that MatchesFilter compares against. It starts as
		/// Metric to agree with that property's initial false, and it changes only in
		/// UseAvoirdupoisSystemOnAfterChange.
		/// </summary>
		private WeightSystem _weightSystem = WeightSystem.Metric;

		public ViewModelProperty<bool> UseAvoirdupoisSystem { get; } = new ViewModelProperty<bool>(false);

		public ViewModelProperty<bool> HideInvalid { get; } = new ViewModelProperty<bool>(true);

		/// <summary>
		/// Starts as WeightSetClassInfo.Empty, whose Class is null, so no class filtering applies
		/// until a real class is picked.
		/// </summary>
		public ViewModelProperty<WeightSetClassInfo> Class { get; } = new ViewModelProperty<WeightSetClassInfo>(WeightSetClassInfo.Empty);

		public ViewModelProperty<string>	EqNumber		{ get; } = new ViewModelProperty<string>();
		public ViewModelProperty<string>	CertNumber		{ get; } = new ViewModelProperty<string>();
		public ViewModelProperty<string>	Description1	{ get; } = new ViewModelProperty<string>();
		public ViewModelProperty<string>	Description2	{ get; } = new ViewModelProperty<string>();
		public ViewModelProperty<DateTime?>	Issued			{ get; } = new ViewModelProperty<DateTime?>();
		public ViewModelProperty<DateTime?>	Due				{ get; } = new ViewModelProperty<DateTime?>();

		/// <summary>
		/// Every criterion gets the same OnAfterChange handler except UseAvoirdupoisSystem, which
		/// first needs _weightSystem updated. This list must be kept in step with the removals in
		/// Dispose.
		/// </summary>
		public AllWeightSetFilterModel()
		{
			UseAvoirdupoisSystem.AfterChange		+= UseAvoirdupoisSystemOnAfterChange;
			UseAvoirdupoisSystem.ElementChanged		+= Property_ElementChanged;

			HideInvalid.AfterChange					+= OnAfterChange;
			HideInvalid.ElementChanged				+= Property_ElementChanged;

			Class.AfterChange						+= OnAfterChange;
			Class.ElementChanged					+= Property_ElementChanged;

			EqNumber.AfterChange					+= OnAfterChange;
			EqNumber.ElementChanged					+= Property_ElementChanged;

			CertNumber.AfterChange					+= OnAfterChange;
			CertNumber.ElementChanged				+= Property_ElementChanged;

			Description1.AfterChange				+= OnAfterChange;
			Description1.ElementChanged				+= Property_ElementChanged;

			Description2.AfterChange				+= OnAfterChange;
			Description2.ElementChanged				+= Property_ElementChanged;

			Issued.AfterChange						+= OnAfterChange;
			Issued.ElementChanged					+= Property_ElementChanged;

			Due.AfterChange							+= OnAfterChange;
			Due.ElementChanged						+= Property_ElementChanged;
		}

		public event EventHandler<ElementChangedEventArgs> ElementChanged;

		private void Property_ElementChanged(object sender, ElementChangedEventArgs e)
		{
			// The child's args are passed on through IncludeElements(this), so listeners above see
			// this model as part of the change.
			ElementChanged?.Invoke(this, e.IncludeElements(this));
		}

		private void UseAvoirdupoisSystemOnAfterChange(object sender, AfterChangeEventArgs e)
		{
			// Refreshing the cache must come before Raise, or listeners re-filtering in response
			// would still compare against the old system.
			_weightSystem = UseAvoirdupoisSystem ? WeightSystem.Avoirdupois : WeightSystem.Metric;
			_eventSource.Raise(this, AfterChangeEventArgs.EmptyAfterChange);
		}

		private void OnAfterChange(object sender, EventArgs e)
		{
			_eventSource.Raise(this, AfterChangeEventArgs.EmptyAfterChange);
		}

		/// <summary>
		/// The checks run in turn and the first failing one returns false. A text or date criterion
		/// left empty or null is skipped, so a fresh filter only requires the metric system and,
		/// because HideInvalid starts true, no error.
		/// </summary>
		public bool MatchesFilter(WeightSetInfoModel model)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;

			if (model == null) { return false; }
			
			if (model.Dto.WeightSystem != _weightSystem)
			{
				return false;
			}

			if (HideInvalid && model.HasError)
			{
				return false;
			}

			// Equality is by enum value only, so a model whose class is null fails any selected
			// class.
			if (Class.Value.Class != null)
			{
				if (model.Dto.Class != Class.Value.Class)
				{
					return false;
				}
			}

			// The text criteria are case-insensitive substring matches under the current culture,
			// so "ab" matches "XAB-12". A null field on the model never matches a non-empty
			// criterion.
			if (!string.IsNullOrEmpty(EqNumber.Value))
			{
				if (!Contains(culture, model.Dto.WeightSetNumber, EqNumber.Value) )
				{
					return false;
				}
			}

			if (!string.IsNullOrEmpty(CertNumber.Value))
			{
				if (!Contains(culture, model.Dto.CertificateNumber, CertNumber.Value))
				{
					return false;
				}
			}

			if (!string.IsNullOrEmpty(Description1.Value))
			{
				if (!Contains(culture, model.Dto.Description1, Description1.Value))
				{
					return false;
				}
			}

			if (!string.IsNullOrEmpty(Description2.Value))
			{
				if (!Contains(culture, model.Dto.Description2, Description2.Value))
				{
					return false;
				}
			}

			// The dates use exact equality, so any time-of-day part must match as well.
			if (Issued.Value.HasValue)
			{
				if (model.Dto.IssueDate != Issued.Value)
				{
					return false;
				}
			}

			if (Due.Value.HasValue)
			{
				if (model.Dto.CalibrationDueDate != Due.Value)
				{
					return false;
				}
			}

			return true;
		}

		private static bool Contains(CultureInfo cult, string str, string value)
		{
			// A null str or value yields false instead of throwing, and IndexOf of zero or more
			// means the text was found anywhere.
			return str != null && value != null && cult.CompareInfo.IndexOf(str, value, CompareOptions.IgnoreCase) >= 0;
		}

		public void SelectSystem(WeightSystem system)
		{
			// The property setter is the only route to _weightSystem; the cache follows once the
			// property raises AfterChange.
			UseAvoirdupoisSystem.Value = (system == WeightSystem.Avoirdupois);
		}

		private bool disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			// The disposedValue guard makes repeated Dispose calls do nothing after the first.
			if (!disposedValue)
			{
				if (disposing)
				{
					UseAvoirdupoisSystem.AfterChange        -= UseAvoirdupoisSystemOnAfterChange;
					UseAvoirdupoisSystem.ElementChanged     -= Property_ElementChanged;

					HideInvalid.AfterChange                 -= OnAfterChange;
					HideInvalid.ElementChanged              -= Property_ElementChanged;

					Class.AfterChange                       -= OnAfterChange;
					Class.ElementChanged                    -= Property_ElementChanged;

					EqNumber.AfterChange                    -= OnAfterChange;
					EqNumber.ElementChanged                 -= Property_ElementChanged;

					CertNumber.AfterChange                  -= OnAfterChange;
					CertNumber.ElementChanged               -= Property_ElementChanged;

					Description1.AfterChange                -= OnAfterChange;
					Description1.ElementChanged             -= Property_ElementChanged;

					Description2.AfterChange                -= OnAfterChange;
					Description2.ElementChanged             -= Property_ElementChanged;

					Issued.AfterChange                      -= OnAfterChange;
					Issued.ElementChanged                   -= Property_ElementChanged;

					Due.AfterChange                         -= OnAfterChange;
					Due.ElementChanged                      -= Property_ElementChanged;
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
