/*
 * Shows and edits seven checks of a certificate's additional test procedures, each set to passed,
 * failed or not applicable. All seven checks pick from one shared list of translated choices.
 * InitializeViewModel creates that list and then fills it. UpdateTranslationsLocal runs again on
 * every translation change: it reads each check's current value, rebuilds the list, and selects
 * the matching new item for each check. Save copies the chosen enum values back into
 * CurrentCertificate.AdditionalTestProcedures. The screen is shown only when the certificate asks
 * for these procedures.
 */
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
	public class AdditionalProceduresViewModel : AlroLiaBaseViewModel
	{
		#region Properties
		/// <summary>
		/// All seven check properties bind to this one collection. UpdateLists clears and refills
		/// it in place, so the same instance stays bound.
		/// </summary>
		public ObservableCollection<EnumListItem<GeneralTestResult>> GeneralTestResults { get; set; }

		private EnumListItem<GeneralTestResult> _visualInspection;
		/// <summary>
		/// Holds one item from GeneralTestResults, or null when no choice is made. The other six
		/// checks follow the same pattern.
		/// </summary>
		public EnumListItem<GeneralTestResult> VisualInspection
		{
			get { return _visualInspection; }
			set
			{
				_visualInspection = value;
				RaisePropertyChanged(() => VisualInspection);
			}
		}

		private EnumListItem<GeneralTestResult> _discrimation;
		public EnumListItem<GeneralTestResult> Discrimation
		{
			get { return _discrimation; }
			set
			{
				_discrimation = value;
				RaisePropertyChanged(() => Discrimation);
			}
		}

		private EnumListItem<GeneralTestResult> _tareSettings;
		public EnumListItem<GeneralTestResult> TareSettings
		{
			get { return _tareSettings; }
			set
			{
				_tareSettings = value;
				RaisePropertyChanged(() => TareSettings);
			}
		}

		private EnumListItem<GeneralTestResult> _blanking;
		public EnumListItem<GeneralTestResult> Blanking
		{
			get { return _blanking; }
			set
			{
				_blanking = value;
				RaisePropertyChanged(() => Blanking);
			}
		}

		private EnumListItem<GeneralTestResult> _price;
		public EnumListItem<GeneralTestResult> Price
		{
			get { return _price; }
			set
			{
				_price = value;
				RaisePropertyChanged(() => Price);
			}
		}

		private EnumListItem<GeneralTestResult> _auxillary;
		public EnumListItem<GeneralTestResult> Auxillary
		{
			get { return _auxillary; }
			set
			{
				_auxillary = value;
				RaisePropertyChanged(() => Auxillary);
			}
		}

		private EnumListItem<GeneralTestResult> _zeroSetting;
		public EnumListItem<GeneralTestResult> ZeroSetting
		{
			get { return _zeroSetting; }
			set
			{
				_zeroSetting = value;
				RaisePropertyChanged(() => ZeroSetting);
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// The header and footer view models are given this instance as their owner.
		/// </summary>
		public AdditionalProceduresViewModel(IOVscCertificate certificate, string screenName) : base(certificate, screenName)
		{
			Header = new OVsCertificateHeaderViewModel(this, screenName);
			Footer = new FooterViewModel(this);
		}
		#endregion

		#region ViewModel Life Cycle
		public override void InitializeViewModel()
		{
			// The collection must exist before UpdateTranslationsLocal runs, because UpdateLists
			// clears it and adds to it.
			GeneralTestResults = new ObservableCollection<EnumListItem<GeneralTestResult>>();
			base.InitializeViewModel();
			// Fills the choices once translations are available and re-picks each check's
			// selection from the rebuilt list.
			UpdateTranslationsLocal();
		}
		#endregion

		#region ScreenEventManagerOnTranslationsChanged
		protected override void ScreenEventManagerOnTranslationsChanged(ObservableDictionary<string, string> translations)
		{
			// After the base class takes in the new translations, the local choices are rebuilt so
			// their labels use the new texts.
			base.ScreenEventManagerOnTranslationsChanged(translations);
			UpdateTranslationsLocal();
		}
		#endregion

		#region Save
		/// <summary>
		/// Writes the enum value of each selected item into the certificate's additional test
		/// procedures.
		/// </summary>
		protected override void Save()
		{
			// An unselected check is stored as null.
			CurrentCertificate.AdditionalTestProcedures.VisualInspection = VisualInspection?.Value;
			CurrentCertificate.AdditionalTestProcedures.Discrimation = Discrimation?.Value;
			CurrentCertificate.AdditionalTestProcedures.TareSettings = TareSettings?.Value;
			CurrentCertificate.AdditionalTestProcedures.Blanking = Blanking?.Value;
			CurrentCertificate.AdditionalTestProcedures.Price = Price?.Value;
			CurrentCertificate.AdditionalTestProcedures.Auxillary = Auxillary?.Value;
			CurrentCertificate.AdditionalTestProcedures.ZeroSetting = ZeroSetting?.Value;
		}
		#endregion

		#region UpdateTranslationsLocal
		/// <summary>
		/// Rebuilds the choice list and keeps each check's selection across the rebuild.
		/// </summary>
		private void UpdateTranslationsLocal()
		{
			// Uses the item selected on screen if there is one, otherwise the value stored in the
			// certificate. On the first run every selection is null, so a stored Failed is read
			// from the certificate.
			var currentVisualInspection = VisualInspection != null ? VisualInspection.Value : CurrentCertificate.AdditionalTestProcedures.VisualInspection;
			var currentDiscrimation = Discrimation != null ? Discrimation.Value : CurrentCertificate.AdditionalTestProcedures.Discrimation;
			var currentTareSettings = TareSettings != null ? TareSettings.Value : CurrentCertificate.AdditionalTestProcedures.TareSettings;
			var currentBlanking = Blanking != null ? Blanking.Value : CurrentCertificate.AdditionalTestProcedures.Blanking;
			var currentPrice = Price != null ? Price.Value : CurrentCertificate.AdditionalTestProcedures.Price;
			var currentAuxillary = Auxillary != null ? Auxillary.Value : CurrentCertificate.AdditionalTestProcedures.Auxillary;
			var currentZeroSetting = ZeroSetting != null ? ZeroSetting.Value : CurrentCertificate.AdditionalTestProcedures.ZeroSetting;

			// UpdateLists creates new item instances, so the old selections are no longer in the
			// list. The values captured above are how the replacement items are found.
			UpdateLists();

			//Set labels
			VisualInspection = currentVisualInspection != null ? GeneralTestResults.FirstOrDefault(x => x.Value == currentVisualInspection) : null;
			Discrimation = currentDiscrimation != null ? GeneralTestResults.FirstOrDefault(x => x.Value == currentDiscrimation) : null;
			TareSettings = currentTareSettings != null ? GeneralTestResults.FirstOrDefault(x => x.Value == currentTareSettings) : null;
			Blanking = currentBlanking != null ? GeneralTestResults.FirstOrDefault(x => x.Value == currentBlanking) : null;
			Price = currentPrice != null ? GeneralTestResults.FirstOrDefault(x => x.Value == currentPrice) : null;
			Auxillary = currentAuxillary != null ? GeneralTestResults.FirstOrDefault(x => x.Value == currentAuxillary) : null;
			ZeroSetting = currentZeroSetting != null ? GeneralTestResults.FirstOrDefault(x => x.Value == currentZeroSetting) : null;
		}
		#endregion

		#region Updates local lists
		/// <summary>
		/// Always adds exactly three items, in the order Passed, Failed, NotApplicable. Each label
		/// is looked up in Translations under the enum member's name.
		/// </summary>
		private void UpdateLists()
		{
			GeneralTestResults.Clear();
			GeneralTestResults.Add(new EnumListItem<GeneralTestResult>(GeneralTestResult.Passed, Translations[GeneralTestResult.Passed.ToString()]));
			GeneralTestResults.Add(new EnumListItem<GeneralTestResult>(GeneralTestResult.Failed, Translations[GeneralTestResult.Failed.ToString()]));
			GeneralTestResults.Add(new EnumListItem<GeneralTestResult>(GeneralTestResult.NotApplicable, Translations[GeneralTestResult.NotApplicable.ToString()]));
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Requires the base conditions and the certificate's PerformAdditionalTestProcedures flag
		/// to both be true.
		/// </summary>
		public override bool ShouldDisplay()
		{
			return base.ShouldDisplay() && CurrentCertificate.PerformAdditionalTestProcedures;
		}

		/// <summary>
		/// This screen reports no errors to its parent, and no messages either. GetChildMessages
		/// below returns an empty sequence.
		/// </summary>
		public override void UpdateParentErrors()
		{
		}

		public override void UpdateParentMessages()
		{
		}

		public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
		{
			return Enumerable.Empty<Message>();
		}
		#endregion
	}
}
