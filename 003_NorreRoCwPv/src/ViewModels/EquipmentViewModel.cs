/*
 * Lets the user choose the weight sets used for a certificate and writes that choice back.
 * InitializeViewModel loads equipment from the arm service, wraps each item in a
 * WeightSetViewModel and drops NIST sets. It then pre-checks a primary or favorite set and sorts
 * the list. Save copies the checked sets into the certificate, stores favorites and takes a
 * snapshot. Restore rebuilds the list from the certificate's saved selection. Each nested
 * WeightSetViewModel reports changes to its out-of-date selection to this parent, which counts
 * them to keep a warning shown. The validator requires at least one checked set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using ISFS.WPF.Core;
using CommonServiceLocator;
using MiraCal = PRIRONOR.Certificates.Common;
using System;
using System.Collections;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.CwPv.Calculations;
using NorreRo.CwPv.Models;
using FluentValidation;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.ViewModels
{
	public class EquipmentViewModel : CwPvBaseViewModel
	{
		/// <summary>
		/// Default constructor - required for deep cloning the view model
		/// </summary>
		public EquipmentViewModel()
		{
		}

		/// <summary>
		/// Constructor used for normal programatical changes
		/// </summary>
		public EquipmentViewModel(ICwPvCertificate certificate, string screenName)
			: base(certificate, screenName)
		{
			Header = new CwPvGenericHeaderViewModel(this, screenName);
			Footer = new CwPvGenericFooterViewModel(this);

			AvailableWeights = new ObservableCollection<WeightSetViewModel>();
		}

		private IWeightUnitConversion _conversion;
		public IWeightUnitConversion Conversion
		{
			get
			{
				return _conversion ?? (_conversion = Proxy.Current.Get<IWeightUnitConversion>());
			}
		}

		private IWeightSelection _weightSelection;
		public IWeightSelection WeightSelection
		{
			get
			{
				return _weightSelection ?? (_weightSelection = Proxy.Current.Get<IWeightSelection>());
			}
		}

		protected override void Save()
		{
			// Both lists follow the current display order of AvailableWeights, so the certificate
			// sees the sorted order.
			CurrentCertificate.SelectedWeights = AvailableWeights.Where(x => x.UseWeight).Select(x => x.Model).ToList();
			SelectedWeights = AvailableWeights.Where(x => x.UseWeight).Select(x => x.EquipmentNumber).ToList();

			var weighsetsFavorite = new Dictionary<long, bool>();
			// Every listed set gets an entry, marked favorite only when it is checked and
			// UseSaveForFuture is on. Two sets with the same Id would make Dictionary.Add throw.
			AvailableWeights.ToList().ForEach(x => weighsetsFavorite.Add(x.Id, x.UseWeight && UseSaveForFuture));
			ServiceLocator.Current.GetInstance<IArmService>().SaveFavoriteEquipment(weighsetsFavorite);

			// The first checked set in display order supplies the certificate and weight set
			// numbers. If nothing is checked, both keep their previous values.
			var firstSelected = AvailableWeights.FirstOrDefault(y => y.UseWeight);
			if (firstSelected != null)
			{
				CurrentCertificate.CertificateNumber = firstSelected.CertificateNumber;
				CurrentCertificate.WeightSetNumber = firstSelected.EquipmentNumber;
			}

			// Snapshot of the saved state, taken after the certificate has been updated.
			PreviousCopy = this.Clone();
		}

		public override void Restore(Options option)
		{
			base.Restore(option);
			RestoreWeights();
		}

		private void RestoreWeights()
		{
			// Unchecking before removal runs the UseWeight setter, so out-of-date sets decrement
			// the parent counter and the warning can clear.
			AvailableWeights.ToList().ForEach(x => x.UseWeight = false);
			AvailableWeights.Clear();
			foreach (var w in CurrentCertificate.SelectedWeights)
			{
				// Uses the WeightEquipment constructor, which skips LoadDetails. The initializer
				// sets UseWeight to true after construction, so out-of-date sets are counted
				// again.
				var weight = new WeightSetViewModel(w, this) { UseWeight = true, IsPrimary = w.IsPrimary };
				AvailableWeights.Add(weight);
			}

			this.ValidateProperty(() => AvailableWeights);
			RaisePropertyChanged(() => WeightSetSelectionValid);
			this.ValidateProperty(() => WeightSetSelectionValid);
		}

		public override bool HaveChangesBeenMade<T>(T copy)
		{
			bool changed = false;

			changed |= base.HaveChangesBeenMade(copy);

			var tCopy = copy as EquipmentViewModel;
			// A copy of another type reports no change, even when the base comparison found one.
			if (tCopy == null) return false;

			// The comparison ignores order: [A,B] against [B,A] gives an equal count and full
			// containment, so it counts as unchanged.
			changed |= (SelectedWeights.Count != tCopy.SelectedWeights.Count);
			changed |= SelectedWeights.Any(x => !tCopy.SelectedWeights.Contains(x));

			return changed;
		}

		public List<string> SelectedWeights { get; set; }

		public ObservableCollection<WeightSetViewModel> AvailableWeights { get; set; }

		/// <summary>
		/// Read by EquipmentViewModelValidator; callers raise its change notification manually
		/// after the selection changes.
		/// </summary>
		public bool WeightSetSelectionValid { get { return AvailableWeights.Any(w => w.UseWeight); } }

		public class WeightSetViewModel : NotifyPropertyBase
		{
			public EquipmentViewModel ParentViewModel { get; set; }

			public WeightEquipment Model { get; set; }

			public WeightSetViewModel(Equipment weightSet, EquipmentViewModel parentVm)
			{
				ParentViewModel = parentVm;
				// Details are loaded before InitializeModel so they can be copied into Detail
				// objects.
				var model = new WeightEquipment(weightSet);
				model.LoadDetails();
				InitializeModel(model);
			}

			public WeightSetViewModel(WeightEquipment weightSet, EquipmentViewModel parentVm)
			{
				ParentViewModel = parentVm;
				InitializeModel(weightSet);
			}

			private void InitializeModel(WeightEquipment weightSet)
			{
				Model = weightSet;

				IsAvailable = true;
				EquipmentNumber = Model.EquipmentNumber;
				CertificateNumber = Model.CertificateNumber;
				WeightSetType = Model.WeightSetType;
				WeightSystem = Model.WeightSystem;
				Class = Model.Class;
				DateOfIssue = Model.DateOfIssue;
				CalibrationDue = Model.CalibrationDue;
				CalibrationLab = Model.CalibrationLab;
				Description1 = Model.Description1;
				Description2 = Model.Description2;
				UseWeight = Model.UseEquipment;
				IsPrimary = Model.IsPrimary;
				IsFavorite = Model.IsFavorite;
				Id = Model.Id;
				// A null detail list stays null rather than becoming an empty list.
				Details = Model.Details == null
					? null
					: Model.Details.Select(x => new Detail
					{
						Order = x.Order,
						Nominal = x.Nominal,
						Conventional = x.Conventional,
						Tolerance = x.Tolerance,
						Uncertainty = x.Uncertainty
					}).ToList();
			}

			public List<Detail> Details { get; set; }

			private bool _useWeight;
			public bool UseWeight
			{
				get
				{
					return _useWeight;
				}
				set
				{
					// Only a real change on a set whose result isn't Pass notifies the parent,
					// which keeps the out-of-date counter balanced. Repeating the same value does
					// nothing.
					if (_useWeight != value && CalibrationDueResult != IndicationResult.Pass)
					{
						if (value) ParentViewModel.OutOfDateWeightSetSelected();
						else ParentViewModel.OutOfDateWeightSetDeselected();
					}

					_useWeight = value;

					// A set that is no longer used cannot stay primary.
					if(!_useWeight) IsPrimary = false;

					RaisePropertyChanged(() => UseWeight);
				}
			}

			private bool _isAvailable;
			public bool IsAvailable
			{
				get
				{
					return _isAvailable;
				}
				set
				{
					_isAvailable = value;
					RaisePropertyChanged(() => IsAvailable);
				}
			}

			private bool _isPrimary;
			public bool IsPrimary
			{
				get
				{
					return _isPrimary;
				}
				set
				{
					_isPrimary = value;
					RaisePropertyChanged(() => IsPrimary);
				}
			}

			private int _order;
			public int Order
			{
				get
				{
					return _order;
				}
				set
				{
					_order = value;
					RaisePropertyChanged(() => Order);
				}
			}

			private string _equipmentNumber;
			public string EquipmentNumber
			{
				get
				{
					return _equipmentNumber;
				}
				set
				{
					_equipmentNumber = value;
					RaisePropertyChanged(() => EquipmentNumber);
				}
			}

			private string _certificateNumber;
			public string CertificateNumber
			{
				get
				{
					return _certificateNumber;
				}
				set
				{
					_certificateNumber = value;
					RaisePropertyChanged(() => CertificateNumber);
				}
			}

			private string _weightSetType;
			public string WeightSetType
			{
				get
				{
					return _weightSetType;
				}
				set
				{
					_weightSetType = value;
					RaisePropertyChanged(() => WeightSetType);
				}
			}

			private string _weightSystem;
			public string WeightSystem
			{
				get
				{
					return _weightSystem;
				}
				set
				{
					_weightSystem = value;
					RaisePropertyChanged(() => WeightSystem);
				}
			}

			private string _class;
			public string Class
			{
				get
				{
					return _class;
				}
				set
				{
					_class = value;
					RaisePropertyChanged(() => Class);
				}
			}

			private DateTime? _dateOfIssue;
			public DateTime? DateOfIssue
			{
				get
				{
					return _dateOfIssue;
				}
				set
				{
					_dateOfIssue = value;
					RaisePropertyChanged(() => DateOfIssue);
				}
			}

			private DateTime? _calibrationDue;
			public DateTime? CalibrationDue
			{
				get
				{
					return _calibrationDue;
				}
				set
				{
					_calibrationDue = value;
					RaisePropertyChanged(() => CalibrationDue);
				}
			}

			private const int CalibrationDueWarningDateRange = 30;
			public IndicationResult CalibrationDueResult
			{
				get
				{
					// Warning when the due date minus 30 days has been reached. For example, a set
					// due in 20 days has its threshold 10 days ago, so it warns, and an overdue
					// set warns as well. A set with no due date passes.
					if (CalibrationDue.HasValue && CalibrationDue.Value.AddDays(0 - CalibrationDueWarningDateRange) <= DateTime.Now)
						return IndicationResult.Warning;

					return IndicationResult.Pass;
				}
			}

			private string _calibrationLab;
			public string CalibrationLab
			{
				get
				{
					return _calibrationLab;
				}
				set
				{
					_calibrationLab = value;
					RaisePropertyChanged(() => CalibrationLab);
				}
			}

			private string _description1;
			public string Description1
			{
				get
				{
					return _description1;
				}
				set
				{
					_description1 = value;
					RaisePropertyChanged(() => Description1);
				}
			}

			private string _description2;
			public string Description2
			{
				get
				{
					return _description2;
				}
				set
				{
					_description2 = value;
					RaisePropertyChanged(() => Description2);
				}
			}

			[XmlIgnore]
			public bool IsFavorite { get; set; }

			[XmlIgnore]
			public long Id { get; set; }

			public class Detail
			{
				public int Order { get; set; }

				public double Nominal { get; set; }

				public double? Conventional { get; set; }

				public double Uncertainty { get; set; }

				public double Tolerance { get; set; }
			}
		}

		private class WeightSetTypeComparer : IComparer<string>
		{
			private readonly Dictionary<string, int> _orders = new Dictionary<string, int>
			{
				{"OIML", 1},
				{"ASTM", 2},
				{"NIST", 3},
				{"FR National Weight", 4}
			};

			public int Compare(string x, string y)
			{
				// Returns the rank difference, so OIML (1) against ASTM (2) gives -1. A type
				// missing from the table throws KeyNotFoundException.
				return _orders[x] - _orders[y];
			}
		}

		private DelegateCommand _useWeightCheckedCommand;
		public DelegateCommand UseWeightCheckedCommand
		{
			get
			{
				return _useWeightCheckedCommand ?? (_useWeightCheckedCommand = new DelegateCommand(UseWeightChecked));
			}
		}

		private DelegateCommand<WeightSetViewModel> _primaryWeightCommand;
		public DelegateCommand<WeightSetViewModel> PrimaryWeightCommand
		{
			get
			{
				return _primaryWeightCommand ?? (_primaryWeightCommand = new DelegateCommand<WeightSetViewModel>(PrimaryWeightSelected));
			}
		}

		private void UseWeightChecked()
		{
			var selectedWeights = AvailableWeights.Where(x => x.UseWeight).ToList();
			// With exactly one checked set, that set becomes primary. With none, every set is
			// marked available. With two or more, the primary flags are left as they are.
			if (selectedWeights.Count == 1)
			{
				selectedWeights[0].IsPrimary = true;
			}
			else if (selectedWeights.Count == 0)
			{
				AvailableWeights.ToList().ForEach(y =>
				{
					y.IsAvailable = true;
				});
			}

			SelectedWeightsUpdated();
		}

		private void ReorderWeights()
		{
			// Sorts by type rank, then class, then the previous Order. That previous Order acts as
			// a tiebreaker, so sets with equal keys keep their relative order.
			var sortedWeights = AvailableWeights.OrderBy(x => x.WeightSetType, new WeightSetTypeComparer())
				.ThenBy(x => x.Class)
				.ThenBy(x => x.Order)
				.ToList();

			// The collection is cleared and refilled so bound views get the new order. Order is
			// renumbered from 0 to n-1.
			AvailableWeights.Clear();
			for (int i = 0; i < sortedWeights.Count; i++)
			{
				sortedWeights[i].Order = i;
				AvailableWeights.Add(sortedWeights[i]);
			}
		}
		private void PrimaryWeightSelected(WeightSetViewModel obj)
		{
			var primaryWeight = obj;
			if (primaryWeight != null)
			{
				foreach (var weightSetViewModel in AvailableWeights)
				{
					// Reference equality leaves exactly one primary. A null argument leaves the
					// flags unchanged but still reorders.
					weightSetViewModel.IsPrimary = ReferenceEquals(weightSetViewModel, obj);
				}
			}
			ReorderWeights();
		}

		private void SelectedWeightsUpdated()
		{
			this.ValidateProperty(() => AvailableWeights);
			RaisePropertyChanged(() => WeightSetSelectionValid);
			this.ValidateProperty(() => WeightSetSelectionValid);
		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();
            
			var list = ServiceLocator.Current.GetInstance<IArmService>().GetAllEquipment().ToList();

			AvailableWeights.Clear();
			// Only equipment whose type id is 1 is listed.
			foreach (var eq in list.Where(x => x.EquipmentType.Id == 1))
			{
				var test = new WeightSetViewModel(eq, this);
				// NIST sets are excluded here even though the comparer has a rank for them.
				if (test.WeightSetType != WeightSetType.NIST.GetStringValue())
				{
					AvailableWeights.Add(test);
				}
			}

			var primary = AvailableWeights.FirstOrDefault(x => x.IsPrimary && x.IsAvailable);
			if (primary != null)
			{
				// The automatic primary handling runs only when no set is marked favorite.
				if (AvailableWeights.Count(y => y.IsFavorite) == 0)
				{
					UseWeightChecked();
					PrimaryWeightSelected(primary);
				}
			}

			// Only the first available favorite is checked. UseSaveForFuture is switched on so
			// that the next Save keeps favorites recorded.
			foreach (var favorite in AvailableWeights)
			{
				if (favorite.IsFavorite && favorite.IsAvailable)
				{
					favorite.UseWeight = true;
					UseSaveForFuture = true;
					break;
				}
			}

			// The final pass recomputes the primary and availability flags, sorts the list and
			// revalidates.
			UseWeightChecked();
			ReorderWeights();
			SelectedWeightsUpdated();
		}

		public void OutOfDateWeightSetSelected()
		{
			// Each out-of-date set that gets checked adds one to the count, and the warning is
			// added each time.
			_numberOfOutOfDateWeightSetsSelected++;
			AddWarning("OutOfDateWeightSetSelected");
		}

		public void OutOfDateWeightSetDeselected()
		{
			_numberOfOutOfDateWeightSetsSelected--;

			// The message is removed only after every out-of-date set has been unchecked.
			if (_numberOfOutOfDateWeightSetsSelected == 0)
			{
				RemoveMessage("OutOfDateWeightSetSelected");
			}
		}

		private int _numberOfOutOfDateWeightSetsSelected;

		public bool UseSaveForFuture { get; set; }

		/// <summary>
		/// This screen has no child view models, so the parent error and message hooks do nothing
		/// and GetChildMessages returns an empty sequence.
		/// </summary>
		public override void UpdateParentErrors()
		{
		}

		public override void UpdateParentMessages()
		{
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			return Enumerable.Empty<Message>();
		}
	} 

	public class EquipmentViewModelValidator : MiraCalBaseValidator<EquipmentViewModel>
	{
		public EquipmentViewModelValidator()
		{
			// The message text is a key; it is shown when no weight set is checked.
			RuleFor(x => x.WeightSetSelectionValid).Equal(true).WithMessage("WeightSetSelectionRequired");
		}
	}
}
