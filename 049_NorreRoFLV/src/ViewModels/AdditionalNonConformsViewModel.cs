/*
 * View model for the certificate screen that lists additional non-conformities for either the
 * as-found or the as-left visual exam run. `UpdateTranslationsLocal` builds five row view models
 * when the exam's `IsAdditionalNonConforms` is Yes. `OnEntering` copies the stored entries of the
 * chosen run into those rows, and `Save` writes the rows back. An as-found save also copies the
 * rows into the as-left run. An as-left save turns Measurement rows into certificate failures.
 * Rows must exist before entering, because entry `i` is placed in row `i`.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
	public class AdditionalNonConformsViewModel : FLVBaseViewModel
	{
		private bool _isFocusValid;

		public ObservableCollection<AdditionalNonConformViewModel> AdditionalNonConforms { get; } =
			new ObservableCollection<AdditionalNonConformViewModel>();

		private readonly IEnumerable<Options> _options;

		public AdditionalNonConformsViewModel()
		{
		}

		/// <summary>
		/// The screen as the certificate's item builds it: the as-found screen names one option,
		/// the as-left one none; its rows are matched to the stored entries as it opens.
		/// </summary>
		public AdditionalNonConformsViewModel(IFLVCertificate certificate, string screenName, int order, IEnumerable<Options> options)
			: base(certificate, screenName)
		{
			_options = options ?? Enumerable.Empty<Options>();
			Header = new FLVCertificateHeaderViewModel(this, screenName);
			Footer = new FooterViewModel(this);
			Types = ListItems(AdditionalNonConformType.NotConform, AdditionalNonConformType.Remark, AdditionalNonConformType.Measurement,
				AdditionalNonConformType.Outside920412).ToList();
			OnEntering += AdditionalNonConformsViewModel_OnEntering;
		}

		/// <summary>
		/// Only a count of exactly one means as-found; zero, two or more options all give the
		/// as-left screen.
		/// </summary>
		private bool IsAsFound => _options.Count() == 1;

		public override FLVScreen ScreenType => IsAsFound ? FLVScreen.AsFoundNonConformities : FLVScreen.AsLeftNonConformities;

		private VisualExam VisualExam => IsAsFound ? CurrentCertificate.VisualExamAsFoundRun : CurrentCertificate.VisualExamAsLeftRun;

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();
			UpdateTranslationsLocal();
		}

		public IEnumerable<EnumListItem<AdditionalNonConformType>> Types { get; }

		/// <summary>
		/// The setter raises `PropertyChanged` on every set, even with an unchanged value, but runs
		/// validation only when the value actually changes.
		/// </summary>
		public bool IsFocusValid
		{
			get => _isFocusValid;
			set
			{
				var previousValue = _isFocusValid;

				_isFocusValid = value;
				RaisePropertyChanged(nameof(IsFocusValid));
				if (previousValue != value)
				{
					ValidateProperty(() => IsFocusValid);
				}
			}
		}

		public override bool IsValid => base.IsValid && AdditionalNonConforms.All(x => x.IsValid);

		/// <summary>
		/// Only the as-found screen can decide. It also needs every row valid, plus either a
		/// non-conformity from the as-found visual exam or at least one row typed Measurement.
		/// </summary>
		public override bool CanDecide => IsAsFound && IsValid &&
			(CurrentCertificate.VisualExamAsFoundRun.GetNonConformities(CurrentCertificate).Any() ||
				AdditionalNonConforms.Any(x => x.Type?.Value == AdditionalNonConformType.Measurement));

		private void UpdateTranslationsLocal()
		{
			Retranslate(Types);
			// The rows are rebuilt only when the exam answers Yes and the count is not already
			// five, so repeated translation changes keep existing rows.
			if (VisualExam.IsAdditionalNonConforms == YesNo.Yes && AdditionalNonConforms.Count != 5)
			{
				var old = AdditionalNonConforms.ToList();
				AdditionalNonConforms.Clear();
				// After `Clear` the count is zero, so the rows are numbered 0 to 4.
				for (var i = AdditionalNonConforms.Count; i < 5; i++)
				{
					var condition = new AdditionalNonConformViewModel(this) { Number = i };
					AdditionalNonConforms.Add(condition);
				}

				// The old rows are disposed only after the new ones have replaced them in the
				// collection.
				foreach (var additionalNonConform in old)
				{
					additionalNonConform.Dispose();
				}
			}

			if (Header is FLVCertificateHeaderViewModel header)
			{
				header.MinorTitle = Translations[IsAsFound ? "AsFound" : "AsLeft"];
				header.IsMinorTitleVisible = true;
			}
		}

		/// <summary>
		/// The screen shows when the exam answers Yes and the certificate either was not imported
		/// or was imported and then modified.
		/// </summary>
		public override bool ShouldDisplay() => VisualExam.IsAdditionalNonConforms == YesNo.Yes &&
			(!CurrentCertificate.ImportedFromOtherCert || (CurrentCertificate.ImportedFromOtherCert && CurrentCertificate.ImportedDataModified));

		private void AdditionalNonConformsViewModel_OnEntering() // match viewmodel to model
		{
			// Every row is cleared first, so rows beyond the stored entries do not keep values
			// from an earlier visit.
			foreach (var diff in AdditionalNonConforms)
			{
				diff.Status = string.Empty;
				diff.Description = string.Empty;
				diff.Type = null;
				diff.IsEditingEnabled = true;
			}

			if (VisualExam.AdditionalNonConforms != null)
			{
				// Stored entry `i` fills row `i`, so the stored list must not be longer than the
				// row collection.
				for (var i = 0; i < VisualExam.AdditionalNonConforms.Count; i++)
				{
					var nonConformModel = VisualExam.AdditionalNonConforms[i];
					var nonConform = AdditionalNonConforms[i];

					nonConform.Status = nonConformModel.Status;
					nonConform.Description = nonConformModel.Description;
					nonConform.Type = Types.FirstOrDefault(o => o.Value == nonConformModel.Type);
					// Editing stays on unless the row was already edited and the decision button
					// has been used.
					nonConform.IsEditingEnabled = !nonConform.IsEdited || !CurrentCertificate.DecisionButtonUsed;
				}
			}
		}

		protected override void Save()
		{
			VisualExam.AdditionalNonConforms = AdditionalNonConforms.Select(x => x.GetNonConform()).ToList();
			if (IsAsFound)
			{
				// A second `Select` builds a separate list, so each run gets its own list object.
				// Whether the entries themselves are shared depends on `GetNonConform`.
				CurrentCertificate.VisualExamAsLeftRun.AdditionalNonConforms =
				AdditionalNonConforms.Select(x => x.GetNonConform()).ToList();
			}
			else
			{
				var isMeasurementRequired =
				VisualExam.AdditionalNonConforms.Any(o => o.Type == AdditionalNonConformType.Measurement);
				// This screen's earlier failures are removed before adding, so saving twice does
				// not duplicate them.
				CurrentCertificate.Failures.RemoveAll(x => x.Screen == ScreenName);
				CurrentCertificate.Failures
				.AddRange(VisualExam.AdditionalNonConforms.Where(nc => nc.Type == AdditionalNonConformType.Measurement)
				.Select(nc => new Failure { Screen = ScreenName, Message = nc.Description + " - " + nc.Status }));
				if (isMeasurementRequired)
				{
					// `IsNonConform` is only ever set to true here, never reset to false.
					CurrentCertificate.IsNonConform = true;
				}
			}
		}

		protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
		{
			base.TranslationsChanged(translations);
			if (Translations != null)
			{
				UpdateTranslationsLocal();
			}
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			// An empty row collection yields no messages rather than an empty `SelectMany`.
			if (AdditionalNonConforms == null || AdditionalNonConforms.Count <= 0)
			{
				return Enumerable.Empty<Message>();
			}

			return AdditionalNonConforms.SelectMany(h => h.Messages);
		}

		public override void UpdateParentErrors()
		{
		}

		public override void UpdateParentMessages()
		{
		}

		protected override void Dispose(bool isDisposing)
		{
			base.Dispose(isDisposing);
			// The header and the rows are released only on explicit disposal, not from a
			// finalizer.
			if (!isDisposing)
			{
				return;
			}

			(Header as IDisposable)?.Dispose();

			foreach (var additionalNonConform in AdditionalNonConforms)
			{
				additionalNonConform.Dispose();
			}
		}
	}
}
