using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Windows;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Extensions;
using NorreRo.Core.Processes;
using NorreRo.Core.Utils;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using CalculationStorage = PRIRONOR.Certificates.Common.Calculations.CalculationStorage;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// FinalViewModel class.
    /// </summary>
    public class FinalViewModel : DkdBaseViewModel
    {
        #region Fields
        private bool _isFocusValid;
        /// <summary>
        /// Fraction of maximum capacity used as the uncertainty test load. It is also the partial
        /// limit for fine balances.
        /// </summary>
        private const double UncertaintyFactor = 0.01;
        private IUncertaintyCalculations _uncertaintyCalculations;
        private INominalUomProcess _nominalUomProcess;
        private IWeightUnitConversion _unitConverstion;
        private string _operatingRange;
        private int _actualTemperature;
        private int _minTemperature;
        private int _maxTemperature;
        private double _uncertaintyWeighingRange;
        private string _uncertaintyFormatString;
        private IndicationResult _uncertaintyResult;
        private double? _minimumWeightSafetyFactor;
        private string _minimumWeightFormatString;
        private double? _customMinimumWeightSafetyFactor;
        private string _minimumWeightTranslation;
        private string _customMinimumWeightTranslation;
        private bool _customMinimumWeightVisible;
        private string _checksum;
        private string _certificateId;
        private string _weighingUnitOfMeasure;
        private string _minWeightUnitOfMeasure;
        private string _temperatureUnitOfMeasure;
        private DateTime _calibrationDate;
        private DateTime _asFoundCalibrationDate;
        private bool _calibrationDateEnabled;
        private bool _setNextCalibration;
        private int _nextCalibrationMonth;
        private int _nextCalibrationYear;
        private string _nextCalibrationText;
        private bool _stampWithSignature;
        private CertificateMarkViewModel _mark;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FinalViewModel"/> class.
        /// </summary>
        public FinalViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new DkdCertificateHeaderViewModel(this, screenName);
            Footer = new DkdFinalFooterViewModel(this);
            // EnteringView runs on every entry to the view, recomputing uncertainty and minimum
            // weight each time.
            OnEntering += EnteringView;            
            // Created here so bindings have instances from the start. InitializeViewModel clears
            // and refills them, so repeated initialisation does not duplicate entries.
            NextCalibrationYears = new ObservableCollection<int>();
            NextCalibrationMonths = new ObservableCollection<int>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether [IsFocusValid].
        /// </summary>
        public bool IsFocusValid
        {
            get 
            {
                return _isFocusValid;
            }
            set
            {
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                // PropertyChanged is raised on every set, but validation runs only when the value
                // actually changes.
                if (oldValue != value)
                {
                    this.ValidateProperty(() => IsFocusValid);
                }
            }
        }

        /// <summary>
        /// Gets the uncertainty calculations.
        /// </summary>
        /// <value>The uncertainty calculations.</value>
        public IUncertaintyCalculations UncertaintyCalculations
        {
            get
            {
                // Resolved through Proxy.Current on first use and cached afterwards; the two
                // services below follow the same pattern.
                return _uncertaintyCalculations ?? (_uncertaintyCalculations = Proxy.Current.Get<IUncertaintyCalculations>());
            }
        }

        /// <summary>
        /// Gets the nominal uom process.
        /// </summary>
        /// <value>The nominal uom process.</value>
        private INominalUomProcess NominalUomProcess
        {
            get
            {
                return _nominalUomProcess ?? (_nominalUomProcess = Proxy.Current.Get<INominalUomProcess>());
            }
        }

        /// <summary>
        /// Gets the unit converstion.
        /// </summary>
        /// <value>The unit converstion.</value>
        private IWeightUnitConversion UnitConverstion 
        {
            get
            {
                return _unitConverstion ?? ( _unitConverstion = Proxy.Current.Get<IWeightUnitConversion>());
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is final view model.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is final view model; otherwise, <c>false</c>.
        /// </value>
        public override bool IsFinalViewModel
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is actual temperature enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is actual temperature enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsActualTemperatureEnabled
        {
            get
            {
                // The ending temperature can be edited only while editing is enabled and never on
                // a worksheet.
                return IsEditingEnabled && !CurrentCertificate.IsWorksheet;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a user is allowed to set user defined calibration text
        /// </summary>
        public bool IsNextCalibrationEnabled
        {
            get
            {
                return !CurrentCertificate.IsWorksheet;
            }
        }

        /// <summary>
        /// Gets a value indicating whether user can stamp a certificate immediatelly after saving it
        /// </summary>
        public bool IsStampWithSignature
        {
            get { return !CurrentCertificate.IsWorksheet; }
        }

        /// <summary>
        /// Gets the as left visible.
        /// </summary>
        /// <value>
        /// The as left visible.
        /// </value>
        public Visibility AsLeftVisible
        {
            get
            {
                // Hidden only when just as-left was performed; visible for AsFound and Both.
                return CurrentCertificate.OptionsPerformed == UniqueOption.AsLeftOnly ? Visibility.Hidden : Visibility.Visible;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Saves the view record.
        /// </summary>
        protected override void Save()
        {
            // The temperature entered on this screen is saved as the ending temperature of the
            // current option. AsFound writes the as-found value, and any other option writes the
            // as-left value.
            if (StoredOption == Options.AsFound)
            {
                CurrentCertificate.AsFoundEndingTemperature = ActualTemperature;
            }
            else
            {
                CurrentCertificate.AsLeftEndingTemperature = ActualTemperature;
            }

            var oldOptionsPerformed = CurrentCertificate.OptionsPerformed;
            CurrentCertificate.OptionsPerformed = StoredOption == Options.AsFound
   ? UniqueOption.AsFoundOnly
   : (StoredOption == Options.AsLeft ? UniqueOption.AsFoundAndAsLeft : UniqueOption.AsLeftOnly);
            // Save requires OptionsPerformed to already hold the value implied by StoredOption.
            // AsFound maps to AsFound, AsLeft maps to Both, and any other option maps to AsLeft. A
            // mismatch throws, and by then the mapped value has already been written to the
            // certificate.
            if (oldOptionsPerformed != CurrentCertificate.OptionsPerformed)
            {
                throw new ApplicationException(string.Format("Invalid application state for certificate OptionsPerformed property! Current option: {0}, expected: {1}", oldOptionsPerformed, CurrentCertificate.OptionsPerformed));
            }

            // For Both, the as-found summary is saved before the as-left one.
            if (CurrentCertificate.OptionsPerformed == UniqueOption.AsFoundOnly || CurrentCertificate.OptionsPerformed == UniqueOption.AsFoundAndAsLeft)
            {
                CurrentCertificate.SaveSummaryInformation(Options.AsFound);
            }

            if (CurrentCertificate.OptionsPerformed == UniqueOption.AsLeftOnly || CurrentCertificate.OptionsPerformed == UniqueOption.AsFoundAndAsLeft)
            {
                CurrentCertificate.SaveSummaryInformation(Options.AsLeft);
            }

            CurrentCertificate.UncertanityComponents = CalculationStorage.CalculatedUncertanity.Instance.ToModel();
            // Worksheets are never marked complete here.
            CurrentCertificate.Complete = !CurrentCertificate.IsWorksheet;
            CurrentCertificate.NextCalibrationDate = NextCalibrationDate;
            CurrentCertificate.NextCalibrationText = NextCalibrationText;
            CurrentCertificate.StampWithSignature = StampWithSignature;
            CurrentCertificate.CalibrationDate = CalibrationDate;
            CurrentCertificate.AsFoundCalibrationDate = AsFoundCalibrationDate;
            // The three number parts are joined with hyphens, so 12, 345 and 6 give "12-345-6".
            CurrentCertificate.AlternateId = string.Format("{0}-{1}-{2}", CurrentCertificate.DkdNumberTop, CurrentCertificate.DkdNumberCenter, CurrentCertificate.DkdNumberBottom);
            // Serializing and computing the checksum must stay the last steps, because a
            // certificate field assigned after this line is not covered by the checksum. Checksum
            // is assigned only after serializing, so the serialized document still carries
            // whatever Checksum held before.
            var xmlDoc = CurrentCertificate.Serialize();
            ChecksumValue = xmlDoc.CalculateChecksum();
            CurrentCertificate.Checksum = ChecksumValue;
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Checksum of the certificate as loaded, shown before saving. Save recomputes it after
            // all fields are written.
            var xmlDoc = CurrentCertificate.Serialize();
            ChecksumValue = xmlDoc.CalculateChecksum();
            TemperatureUnitOfMeasure = "°C";
            CertificateId = CurrentCertificate.CertificateId;
            CalibrationDate = DateTime.Now;
            // A recorded as-found date counts only if it is not null and is later than
            // DateTime.MinValue. When only as-found was performed, the calibration date takes that
            // date; otherwise it stays at now.
            if (CurrentCertificate.AsFoundCalibrationDate != null && CurrentCertificate.AsFoundCalibrationDate > DateTime.MinValue)
            {
                AsFoundCalibrationDate = (DateTime)CurrentCertificate.AsFoundCalibrationDate;
                if (CurrentCertificate.OptionsPerformed == UniqueOption.AsFoundOnly)
                {
                    CalibrationDate = AsFoundCalibrationDate;
                }
            }
            else
            {
                // With no recorded as-found date, today is the default.
                AsFoundCalibrationDate = DateTime.Now;
            }

            // The ending temperature starts from the starting temperature of the current option,
            // or 20 when none was recorded.
            var temperature = StoredOption == Options.AsFound ? CurrentCertificate.AsFoundStartingTemperature : CurrentCertificate.AsLeftStartingTemperature;
            int actualTemp = temperature ?? 20;
            // The range is centred on that temperature. For example, 20 with a TemperatureRange of
            // 5 gives "17.5 - 22.5", and dividing by 2d keeps the half degree.
            OperatingRange = String.Format("{0} - {1}", actualTemp - CurrentCertificate.TemperatureRange / 2d, actualTemp + CurrentCertificate.TemperatureRange / 2d);
            ActualTemperature = actualTemp;
            // Input limits are 5 degrees either side of the starting temperature, regardless of
            // TemperatureRange, so 20 gives 15 to 25.
            MinTemperature = actualTemp - 5;
            MaxTemperature = actualTemp + 5;
            Mark = new CertificateMarkViewModel(CurrentCertificate);

            // The calibration date is editable only for a certificate that began as a worksheet
            // and is no longer one.
            CalibrationDateEnabled = !CurrentCertificate.IsWorksheet && CurrentCertificate.StartedAsWorksheet;

            NextCalibrationYears.Clear();
            NextCalibrationMonths.Clear();
            for (int i = 1; i <= 12; ++i)
            {
                NextCalibrationMonths.Add(i);
            }
            // Fifteen selectable years, from the current year through the current year plus 14.
            for (int i = DateTime.Now.Year; i < DateTime.Now.Year + 15; ++i)
            {
                NextCalibrationYears.Add(i);
            }
            // The next calibration defaults to the same month one year from today.
            NextCalibrationYear = DateTime.Now.AddYears(1).Year;
            NextCalibrationMonth = DateTime.Now.AddYears(1).Month;
        }

        /// <summary>
        /// Entering the view.
        /// </summary>
        public void EnteringView()
        {
            var capacity = CurrentCertificate.Device.GetMaxCapacity();
            // The test load for the uncertainty is 1 % of maximum capacity, so a 200 g capacity
            // gives 2 g.
            var factor = capacity * UncertaintyFactor;
            // Readability at the test load, used only to derive the display precision of the
            // uncertainty.
            var factorLimit = CurrentCertificate.Device.GetReadability(factor);
            var uncertainty = UncertaintyCalculations.GetMeasurementUncertaintyAtFactor(CurrentCertificate, StoredOption, UncertaintyFactor);
            // Uncertainty is shown in the next lower metric unit. Item1 is the unit used for
            // conversion and display, and Item2 divides the readability when deriving the format.
            var uom = NominalUomProcess.GetLowerUom(CurrentCertificate.Device.UnitOfMeasure, "Metric");
            UncertaintyWeighingRange = UnitConverstion.Convert(uncertainty, CurrentCertificate.Device.UnitOfMeasure, uom.Item1);
            // One tenth of the readability at the test load, so the uncertainty is shown with one
            // more digit than the balance resolves.
            var temp = factorLimit * 0.1 / uom.Item2;
            UncertaintyFormatString = temp.GetFormatString();
            // From here on, factorLimit is the overall readability rather than the readability at
            // the test load. It sets the minimum weight bounds and their display precision.
            factorLimit = CurrentCertificate.Device.GetReadability();

            MinimumWeightSafetyFactor = UncertaintyCalculations.GetMinimumSampleWeightForPlausibilityCheck(CurrentCertificate, StoredOption);
            // A minimum weight below the overall readability or above maximum capacity is cleared
            // to null. A null result stays null, because lifted comparisons against null are
            // false.
            if (MinimumWeightSafetyFactor < factorLimit || MinimumWeightSafetyFactor > CurrentCertificate.Device.GetMaxCapacity())
            {
                MinimumWeightSafetyFactor = null;
            }
            // Minimum weights stay in the device unit, so their precision is a tenth of the
            // readability with no rescaling.
            temp = factorLimit * 0.1;
            MinimumWeightFormatString = temp.GetFormatString();
            WeighingUnitOfMeasure = uom.Item1;
            MinWeightUnitOfMeasure = CurrentCertificate.Device.UnitOfMeasure;

            // Reset on every entry, so a value from an earlier entry does not remain once the
            // annex or its inputs are gone.
            CustomMinimumWeightSafetyFactor = null;
            CustomMinimumWeightVisible = false;
            // A custom minimum weight needs the MinimumWeight annex plus both a safety factor and
            // a required accuracy. The same condition gates its text in
            // TranslationsOnCollectionChanged.
            if (CurrentCertificate.SelectedAnnexes.Contains(Annex.MinimumWeight)
                && CurrentCertificate.SafetyFactor != null
                && CurrentCertificate.RequiredWeighingAccuracy != null)
            {
                CustomMinimumWeightVisible = true;
                CustomMinimumWeightSafetyFactor = UncertaintyCalculations.GetMinimumSampleWeightForPlausibilityCheck(CurrentCertificate, StoredOption, (double)CurrentCertificate.SafetyFactor, (double)CurrentCertificate.RequiredWeighingAccuracy);
                if (CustomMinimumWeightSafetyFactor < factorLimit || CustomMinimumWeightSafetyFactor > CurrentCertificate.Device.GetMaxCapacity())
                {
                    CustomMinimumWeightSafetyFactor = null;
                }
            }

            Translations.CollectionChanged += TranslationsOnCollectionChanged;
            // Called once directly so both texts exist before any translation change arrives. The
            // handler ignores both arguments.
            TranslationsOnCollectionChanged(null, null);

            // Uses the uncertainty in the device unit, before conversion, relative to the 1 % test
            // load. For example, a 200 g capacity gives a 2 g load, and an uncertainty of 0.15 g
            // gives 0.075. That is a warning for a coarse balance and a failure, with a message, for a
            // fine one.
            var relativeUncertainty = uncertainty / factor;
            var range = CurrentCertificate.Device.GetRange();
            UncertaintyResult = default(IndicationResult);
            // Balances with fewer than 10000 divisions (MaxCapacity / Readability) get looser
            // limits: above 10 % fails and above 5 % is partial. Finer balances fail above 5 % and
            // are partial above 1 %. For example, 200 g capacity with 0.1 g readability is 2000
            // divisions, so the looser limits apply.
            if (range.MaxCapacity / range.Readability < 10000)
            {
                if (relativeUncertainty > 0.1)
                {
                    UncertaintyResult = IndicationResult.Fail;
                    ScreenEventManager.RaiseMessage(Translations["UncertaintyGreaterThanTenPercent"]);
                    return;
                }
                if (relativeUncertainty > 0.05)
                {
                    UncertaintyResult = IndicationResult.Warn;
                }
            }
            else
            {
                if (relativeUncertainty > 0.05)
                {
                    UncertaintyResult = IndicationResult.Fail;
                    ScreenEventManager.RaiseMessage(Translations["UncertaintyGreaterThanFivePercent"]);
                    return;
                }
                if (relativeUncertainty > UncertaintyFactor)
                {
                    UncertaintyResult = IndicationResult.Warn;
                }
            }
        }

        private void TranslationsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // The standard minimum weight text uses a fixed 0.1 % accuracy and a safety factor of
            // 1, while the custom text uses the certificate's own values.
            MinimumWeightTranslation = string.Format("{0} 0.1 % {1} 1", Translations["MinimumWeightPrefix"], Translations["MinimumWeightPostfix"]);
            if (CurrentCertificate.SelectedAnnexes.Contains(Annex.MinimumWeight)
                && CurrentCertificate.SafetyFactor != null
                && CurrentCertificate.RequiredWeighingAccuracy != null)
            {
                CustomMinimumWeightTranslation = string.Format(
                    "{0} {1} {2} {3}",
                    Translations["MinimumWeightPrefix"],
                    CurrentCertificate.RequiredWeighingAccuracy.Display,
                    Translations["MinimumWeightPostfix"],
                    CurrentCertificate.SafetyFactor.Display);
            }
        }

        /// <summary>
        /// Gets or sets the operating range.
        /// </summary>
        /// <value>The operating range.</value>
        public string OperatingRange
        {
            get 
            {
                return _operatingRange;
            }
            set
            {
                _operatingRange = value;
                RaisePropertyChanged(() => OperatingRange);
            }
        }

        /// <summary>
        /// Gets or sets the actual temperature.
        /// </summary>
        /// <value>The actual temperature.</value>
        public int ActualTemperature
        {
            get
            {
                return _actualTemperature;
            }
            set
            {
                _actualTemperature = value;
                RaisePropertyChanged(() => ActualTemperature);
            }
        }

        /// <summary>
        /// Gets or sets the min temperature.
        /// </summary>
        /// <value>The min temperature.</value>
        public int MinTemperature
        {
            get
            {
                return _minTemperature;
            }
            set
            {
                _minTemperature = value;
                RaisePropertyChanged(() => MinTemperature);
            }
        }

        /// <summary>
        /// Gets or sets the max temperature.
        /// </summary>
        /// <value>The max temperature.</value>
        public int MaxTemperature
        {
            get
            { 
                return _maxTemperature; 
            }
            set
            {
                _maxTemperature = value;
                RaisePropertyChanged(() => MaxTemperature);
            }
        }

        /// <summary>
        /// Gets or sets the uncertainty weighing range.
        /// </summary>
        /// <value>The uncertainty weighing range.</value>
        public double UncertaintyWeighingRange 
        {
            get 
            {
                return _uncertaintyWeighingRange;
            }
            set
            {
                _uncertaintyWeighingRange = value;
                RaisePropertyChanged(() => UncertaintyWeighingRange);
            }
        }

        /// <summary>
        /// Gets or sets the format string for uncertainty
        /// </summary>
        public string UncertaintyFormatString 
        { 
            get 
            {
                return _uncertaintyFormatString;
            }
            set
            {
                _uncertaintyFormatString = value;
                RaisePropertyChanged(() => UncertaintyFormatString);
            }
        }

        /// <summary>
        /// Gets or sets the uncertainty result.
        /// </summary>
        /// <value>The uncertainty result.</value>
        public IndicationResult UncertaintyResult
        {
            get { return _uncertaintyResult; }
            set
            {
                _uncertaintyResult = value;
                RaisePropertyChanged(() => UncertaintyResult);
            }
        }

        /// <summary>
        /// Gets or sets the minimum weight safety factor.
        /// </summary>
        /// <value>The minimum weight safety factor.</value>
        public double? MinimumWeightSafetyFactor
        {
            get { return _minimumWeightSafetyFactor; }
            set
            {
                _minimumWeightSafetyFactor = value;
                RaisePropertyChanged(() => MinimumWeightSafetyFactor);
            }
        }
        
        /// <summary>
        /// Gets or sets the minimum weight format string.
        /// </summary>
        /// <value>The format string.</value>
        public string MinimumWeightFormatString
        {
            get { return _minimumWeightFormatString; }
            set
            {
                _minimumWeightFormatString = value;
                RaisePropertyChanged(() => MinimumWeightFormatString);
            }
        }

        /// <summary>
        /// Gets or sets the custom minimum weight safety factor.
        /// </summary>
        /// <value>The custom minimum weight safety factor.</value>
        public double? CustomMinimumWeightSafetyFactor
        {
            get { return _customMinimumWeightSafetyFactor; }
            set
            {
                _customMinimumWeightSafetyFactor = value;
                RaisePropertyChanged(() => CustomMinimumWeightSafetyFactor);
            }
        }

        /// <summary>
        /// Gets or sets the minimum weight translation.
        /// </summary>
        /// <value>The minimum weight translation.</value>
        public string MinimumWeightTranslation
        {
            get { return _minimumWeightTranslation; }
            set
            {
                _minimumWeightTranslation = value;
                RaisePropertyChanged(() => MinimumWeightTranslation);
            }
        }
        
        /// <summary>
        /// Gets or sets the custom minimum weight translation.
        /// </summary>
        /// <value>The custom minimum weight translation.</value>
        public string CustomMinimumWeightTranslation
        {
            get { return _customMinimumWeightTranslation; }
            set
            {
                _customMinimumWeightTranslation = value;
                RaisePropertyChanged(() => CustomMinimumWeightTranslation);
            }
        }

        /// <summary>
        /// Gets or sets the custom minimum weight visible.
        /// </summary>
        /// <value>The custom minimum weight visible.</value>
        public bool CustomMinimumWeightVisible
        {
            get { return _customMinimumWeightVisible; }
            set
            {
                _customMinimumWeightVisible = value;
                RaisePropertyChanged(() => CustomMinimumWeightVisible);
            }
        }

        /// <summary>
        /// Gets or sets the checksum.
        /// </summary>
        /// <value>The checksum.</value>
        public string ChecksumValue
        {
            get
            {
                return _checksum;
            }
            set
            {
                _checksum = value;
                RaisePropertyChanged(() => ChecksumValue);
            }
        }

        /// <summary>
        /// Gets or sets the certificate id.
        /// </summary>
        /// <value>The certificate id.</value>
        public string CertificateId
        {
            get { return _certificateId; }
            set
            {
                _certificateId = value;
                RaisePropertyChanged(() => CertificateId);
            }
        }

        /// <summary>
        /// Gets or sets the weighing unit of measure.
        /// </summary>
        /// <value>The weighing unit of measure.</value>
        public string WeighingUnitOfMeasure
        {
            get { return _weighingUnitOfMeasure; }
            set
            {
                _weighingUnitOfMeasure = value;
                RaisePropertyChanged(() => WeighingUnitOfMeasure);
            }
        }

        /// <summary>
        /// Gets or sets the minimum weight unit of measure.
        /// </summary>
        /// <value>The minimum weight unit of measure.</value>
        public string MinWeightUnitOfMeasure
        {
            get { return _minWeightUnitOfMeasure; }
            set
            {
                _minWeightUnitOfMeasure = value;
                RaisePropertyChanged(() => MinWeightUnitOfMeasure);
            }
        }

        /// <summary>
        /// Gets or sets the temperature unit of measure.
        /// </summary>
        /// <value>The temperature unit of measure.</value>
        public string TemperatureUnitOfMeasure
        {
            get { return _temperatureUnitOfMeasure; }
            set
            {
                _temperatureUnitOfMeasure = value;
                RaisePropertyChanged(() => TemperatureUnitOfMeasure);
            }
        }

        /// <summary>
        /// Gets or sets the Calibration Date depending on certificate options performed and as found or as left option
        /// </summary>
        public DateTime CalibrationDate
        {
            get { return _calibrationDate; }
            set
            {
                _calibrationDate = value;
                RaisePropertyChanged(() => CalibrationDate);
            }
        }

        /// <summary>
        /// Gets or sets the As Found Calibration Date depending on certificate options performed and as found or as left option
        /// </summary>
        public DateTime AsFoundCalibrationDate
        {
            get { return _asFoundCalibrationDate; }
            set
            {
                _asFoundCalibrationDate = value;
                RaisePropertyChanged(() => AsFoundCalibrationDate);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [calibration date enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [calibration date enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool CalibrationDateEnabled
        {
            get { return _calibrationDateEnabled; }
            set
            {
                _calibrationDateEnabled = value;
                RaisePropertyChanged(() => CalibrationDateEnabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether calibration text and next calibration date are to be set
        /// </summary>
        public bool SetNextCalibration
        {
            get { return _setNextCalibration; }
            set
            {
                _setNextCalibration = value;
                RaisePropertyChanged(() => SetNextCalibration);
                // NextCalibrationText is revalidated here rather than in its own setter, so
                // toggling the flag refreshes the text's validation state.
                this.ValidateProperty(() => NextCalibrationText);
            }
        }

        /// <summary>
        /// Gets the next calibration date, calculated from NextCalibrationYear and NextCalibrationMonth
        /// </summary>
        public DateTime? NextCalibrationDate
        {
            get
            {
                // When the flag is off this returns null, so Save writes no next calibration date.
                if (!SetNextCalibration)
                {
                    return null;
                }
                // Always the first day of the month. This line runs only when SetNextCalibration
                // is true, and a year or month outside the DateTime range makes the constructor
                // throw ArgumentOutOfRangeException.
                return new DateTime(NextCalibrationYear, NextCalibrationMonth, 1);
            }
        }

        /// <summary>
        /// Gets the next calibration month.
        /// </summary>
        public int NextCalibrationMonth
        {
            get { return _nextCalibrationMonth; }
            set
            {
                _nextCalibrationMonth = value;
                RaisePropertyChanged(() => NextCalibrationMonth);
            }
        }

        /// <summary>
        /// Gets the next calibration year.
        /// </summary>
        public int NextCalibrationYear
        {
            get { return _nextCalibrationYear; }
            set
            {
                _nextCalibrationYear = value;
                RaisePropertyChanged(() => NextCalibrationYear);
            }
        }

        /// <summary>
        /// Gets the next calibration years.
        /// </summary>
        public ObservableCollection<int> NextCalibrationYears { get; set; }

        /// <summary>
        /// Gets the next calibration monthes.
        /// </summary>
        public ObservableCollection<int> NextCalibrationMonths { get; set; }

        /// <summary>
        /// Gets or sets the next calibration text.
        /// </summary>
        public string NextCalibrationText
        {
            get { return _nextCalibrationText; }
            set
            {
                _nextCalibrationText = value;
                RaisePropertyChanged(() => NextCalibrationText);
            }
        }

        /// <summary>
        /// Gets or sets whether to stamp this certificate
        /// </summary>
        public bool StampWithSignature
        {
            get { return _stampWithSignature; }
            set
            {
                _stampWithSignature = value;
                RaisePropertyChanged(() => StampWithSignature);
            }
        }

        /// <summary>
        /// Gets or sets the mark logo view model.
        /// </summary>
        /// <value>The mark logo view model.</value>
        public CertificateMarkViewModel Mark
        {
            get
            {
                return _mark;
            }
            set
            {
                _mark = value;
                RaisePropertyChanged(() => Mark);
            }
        }
        #endregion
    }
}
