/*
 * Drives the final confirmation screen of a certificate: the user picks a pass or fail result and,
 * for some device models, a next calibration date and comments. Checks on
 * CurrentCertificate.Device.Model choose the result labels and which inputs appear. Each time the
 * screen is entered, an ozone sensor's result is set from its sensor readings. Moving next hands
 * the screen to the certificate specification for checking. Save maps the screen values into the
 * certificate, writes the summaries of the phases performed, marks it complete and stamps a
 * checksum last.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Specification;
using PRIRONOR.TypeMapping;
using Options = PRIRONOR.Certificates.Common.Models.Options;

namespace NorreRo.PCC.ViewModels
{

	public class ConfirmationVM : BaseVM<IPCCCertificate>
	{
		#region Fields
		private readonly ICertificateDataFactory _certificateDataFactory;
		private readonly ITypeMapper _mapper;
		private readonly NorreRo.PCC.ViewModels.Factories.IScreenChildFactory _screenChildFactory;
		private NorreRo.Core.Common.OptionItem<IndicationResult> _calibrationResult;
		private DateTime? _nextCalibration;
		private string _comments;
		#endregion Fields

		#region Constructor
		public ConfirmationVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, String screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, NorreRo.PCC.ViewModels.Factories.IScreenChildFactory screenChildFactory)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			_mapper = mapper;
			_screenChildFactory = screenChildFactory;
			_certificateDataFactory = certificateDataFactory;

			// Each move to the next step first passes this screen to the certificate
			// specification's VerifyChanges.
			OnMovingNext += () => this.VerifySpecificationChanges();

			// For ozone sensors this recomputes the result on every entry, which replaces any
			// result picked earlier.
			OnEntering += this.UpdateOzoneCalibrationResult;

			Header = new HeaderVM(this, ScreenName) { IsOptionVisible = false };
			Footer = new FinalFooterVM(this);
		}

		/// <summary>
		/// Suffix for the pass label key. The TOC test runs first, so any model containing TOC gets
		/// "TOC". Names compare ignoring case, so "Conductivity Sensor" gives "Label_Pass2" and
		/// "M800 Transmitter" gives "Label_Pass3".
		/// </summary>
		private String GetPassResultTranslationPostfix()
		{
			if (IsTOCTypeDevice)
			{
				return "TOC";
			}
			if (String.Equals(CurrentCertificate.Device.Model, "CONDUCTIVITY SENSOR", StringComparison.InvariantCultureIgnoreCase) || String.Equals(CurrentCertificate.Device.Model, "RESISTIVITY SENSOR", StringComparison.InvariantCultureIgnoreCase) || String.Equals(CurrentCertificate.Device.Model, "UNICOND SENSOR", StringComparison.InvariantCultureIgnoreCase))
			{
				return "2";
			}
			if (String.Equals(CurrentCertificate.Device.Model, "M300ISM Transmitter", StringComparison.InvariantCultureIgnoreCase) || String.Equals(CurrentCertificate.Device.Model, "M800 Transmitter", StringComparison.InvariantCultureIgnoreCase))
			{
				return "3";
			}
			return string.Empty;
		}

		/// <summary>
		/// Matches the pass suffix except that the transmitter models get none: "M800 Transmitter"
		/// yields "Label_Pass3" but plain "Label_Fail".
		/// </summary>
		private String GetFailResultTranslationPostfix()
		{
			if (IsTOCTypeDevice)
			{
				return "TOC";
			}
			if (String.Equals(CurrentCertificate.Device.Model, "CONDUCTIVITY SENSOR", StringComparison.InvariantCultureIgnoreCase) || String.Equals(CurrentCertificate.Device.Model, "RESISTIVITY SENSOR", StringComparison.InvariantCultureIgnoreCase) || String.Equals(CurrentCertificate.Device.Model, "UNICOND SENSOR", StringComparison.InvariantCultureIgnoreCase))
			{
				return "2";
			}
			return string.Empty;
		}

		/// <summary>
		/// base.Save runs first. The mapper then fills the certificate's existing ConfirmationData,
		/// or a new one from the factory when there is none.
		/// </summary>
		protected override void Save()
		{
			base.Save();
			CurrentCertificate.Confirmation = _mapper.Map<ConfirmationVM, ConfirmationData>(this, CurrentCertificate.Confirmation ?? _certificateDataFactory.CreateConfirmationData());
			// The previous value is kept so the option derived from StoredOption can be compared
			// with it. A mismatch throws ApplicationException after the confirmation data has
			// already been mapped.
			UniqueOption optionPerformed = CurrentCertificate.OptionsPerformed;
			// Maps the stored option to the phases performed: ASFOUND gives ASFOUND only, ASLEFT
			// gives the calibration the decision started (as found and as left), and any other
			// value gives ASLEFT only.
			CurrentCertificate.OptionsPerformed = (StoredOption == Options.AsFound ? UniqueOption.AsFoundOnly : (StoredOption == Options.AsLeft ? UniqueOption.Calibration : UniqueOption.AsLeftOnly));
			if (optionPerformed != CurrentCertificate.OptionsPerformed)
			{
				throw new ApplicationException(String.Format("Invalid application state for certificate OptionsPerformed property! Current option: {0}, expected: {1}", optionPerformed, CurrentCertificate.OptionsPerformed));
			}
			// Each phase included in OptionsPerformed gets its own summary, so the calibration
			// saves both.
			if (CurrentCertificate.OptionsPerformed == UniqueOption.AsFoundOnly || CurrentCertificate.OptionsPerformed == UniqueOption.Calibration)
			{
				CurrentCertificate.SaveSummaryInformation(Options.AsFound);
			}
			if (CurrentCertificate.OptionsPerformed == UniqueOption.AsLeftOnly || CurrentCertificate.OptionsPerformed == UniqueOption.Calibration)
			{
				CurrentCertificate.SaveSummaryInformation(Options.AsLeft);
			}
			// Complete and Checksum are set last, so the checksum covers the serialized
			// certificate with every change above, Complete included; any later edit would no
			// longer match it.
			CurrentCertificate.Complete = true;
			CurrentCertificate.Checksum = CurrentCertificate.Serialize().CalculateChecksum();
		}
		#endregion Constructor

		#region Properties
		public override bool IsFinalViewModel => true;

		public ObservableCollection<OptionItem<IndicationResult>> AllResultTypes { get; set; } = new ObservableCollection<OptionItem<IndicationResult>>();

		/// <summary>
		/// Models for which a next calibration date is offered; ConfirmationVMValidator uses this
		/// to make NextCalibration required. Any model whose name contains TOC in any letter case
		/// counts.
		/// </summary>
		public bool IsNextCalibrationAvailable =>
			String.Equals(CurrentCertificate.Device.Model, "2000 Transmitter", StringComparison.InvariantCultureIgnoreCase)
			|| String.Equals(CurrentCertificate.Device.Model, "200CR Transmitter", StringComparison.InvariantCultureIgnoreCase)
			|| CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC")
			|| String.Equals(CurrentCertificate.Device.Model, "Ozone Sensor", StringComparison.InvariantCultureIgnoreCase);
		public bool IsCommentsAvailable =>
			String.Equals(CurrentCertificate.Device.Model, "2000 Transmitter", StringComparison.InvariantCultureIgnoreCase)
			|| String.Equals(CurrentCertificate.Device.Model, "200CR Transmitter", StringComparison.InvariantCultureIgnoreCase)
			|| String.Equals(CurrentCertificate.Device.Model, "M300ISM Transmitter", StringComparison.InvariantCultureIgnoreCase)
			|| String.Equals(CurrentCertificate.Device.Model, "M800 Transmitter", StringComparison.InvariantCultureIgnoreCase);

		public bool IsTOCTypeDevice => CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC");

		public bool IsCondTypeDevice => String.Equals(CurrentCertificate.Device.Model, "Conductivity Sensor", StringComparison.InvariantCultureIgnoreCase) || String.Equals(CurrentCertificate.Device.Model, "Resistivity Sensor", StringComparison.InvariantCultureIgnoreCase) || String.Equals(CurrentCertificate.Device.Model, "UniCond Sensor", StringComparison.InvariantCultureIgnoreCase);

		public bool IsOzoneTypeDevice => String.Equals(CurrentCertificate.Device.Model, "Ozone Sensor", StringComparison.InvariantCultureIgnoreCase);

		/// <summary>
		/// Counter text for the comments box: null counts as 0, and 12 characters show "12/500".
		/// The 500 is only displayed; the Comments setter does not shorten the text.
		/// </summary>
		public string CommentsLength => $"{(Comments != null ? Comments.Length : 0)}/500";

		public OptionItem<IndicationResult> CalibrationResult
		{
			get { return _calibrationResult; }
			set
			{
				// An equal value returns early, so selecting the same result again raises no
				// PropertyChanged.
				if (EqualityComparer<OptionItem<IndicationResult>>.Default.Equals(value, _calibrationResult))
				{
					return;
				}
				_calibrationResult = value;
				RaisePropertyChanged(nameof(CalibrationResult));
			}
		}

		public DateTime? NextCalibration
		{
			get { return _nextCalibration; }
			set
			{
				_nextCalibration = value;
				RaisePropertyChanged(nameof(NextCalibration));
			}
		}

		public string Comments
		{
			get { return _comments; }
			set
			{
				if (EqualityComparer<string>.Default.Equals(value, _comments))
				{
					return;
				}
				_comments = value;
				RaisePropertyChanged(nameof(Comments));
				// CommentsLength is computed from Comments, so it needs its own notification for
				// the counter to refresh.
				RaisePropertyChanged(nameof(CommentsLength));
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Replaces the result choices after base initialization, with Pass first and Fail second,
		/// each label key joined with its model suffix.
		/// </summary>
		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			AllResultTypes = new ObservableCollection<OptionItem<IndicationResult>>()
			{
				new OptionItem<IndicationResult>(IndicationResult.Pass, this, "Label_Pass" + GetPassResultTranslationPostfix()),
				new OptionItem<IndicationResult>(IndicationResult.Fail, this, "Label_Fail" + GetFailResultTranslationPostfix()),
			};
		}

		void VerifySpecificationChanges()
		{
			CurrentCertificate.Specification.VerifyChanges(this);
		}
		/// <summary>
		/// Only ozone sensors are changed. Pass needs the current option's calibration to be a
		/// PCCCalibration_Ozone with at least one sensor entry, all within range. An empty list, a
		/// calibration of another type, or a current option other than AsFound or AsLeft gives
		/// Fail, as do three entries with one not Pass.
		/// </summary>
		void UpdateOzoneCalibrationResult()
		{
			if (IsOzoneTypeDevice)
			{
				if (
					(CurrentCertificate.CurrentOption == Options.AsLeft &&
						(CurrentCertificate.CalibrationAsLeft as PCCCalibration_Ozone)?.SensorData.Any() == true &&
						(CurrentCertificate.CalibrationAsLeft as PCCCalibration_Ozone)?.SensorData.All(sd => sd.WithinRange == IndicationResult.Pass) == true)
					|| (CurrentCertificate.CurrentOption == Options.AsFound &&
						(CurrentCertificate.CalibrationAsFound as PCCCalibration_Ozone)?.SensorData.Any() == true &&
						(CurrentCertificate.CalibrationAsFound as PCCCalibration_Ozone)?.SensorData.All(sd => sd.WithinRange == IndicationResult.Pass) == true))
				{
					// Assigning an IndicationResult here relies on its conversion to OptionItem,
					// the type the property holds.
					CalibrationResult = IndicationResult.Pass;
				}
				else
				{
					CalibrationResult = IndicationResult.Fail;
				}
			}
		}
		#endregion Methods
	}
}
