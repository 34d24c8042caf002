/*
 * A certificate screen view model that holds TOC calibration and verification slope and offset
 * values, lamp hours remaining, a test result, a next calibration date and grouped calibration
 * info rows. ShouldDisplay shows the screen only when the customer's maintenance type is
 * Calibration and the settings list calibration tests for the device model. InitializeViewModel
 * fills the state from saved calibration data when a resumed certificate has it, or from settings
 * otherwise, and then initializes each group. Save maps the state into a new calibration data
 * object, keeps only active info rows and sets four-decimal formats before the base save. Validity
 * and messages are gathered from the groups.
 */
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PPM.ViewModels.Calibration
{
    /// <summary>
    /// Works on an IPPMCertificate through BaseVM, which supplies CurrentCertificate, ScreenName,
    /// Set and RaisePropertyChanged used below.
    /// </summary>
    public class Calibration_TOC_BasicVM : BaseVM<IPPMCertificate>
    {
        /// <summary>
        /// The mapper and the two factories are kept for InitializeViewModel and Save; all other
        /// arguments go only to the base constructor.
        /// </summary>
        public Calibration_TOC_BasicVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language,
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
                : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;

            // Before the user moves to the next screen, the certificate's specification is asked
            // to verify changes against this view model.
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);

            // ScreenName is read here, so this line must run after the base constructor has set
            // it.
            Header = new TOCHeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }
        #region Constructor
        /// <summary>
        /// The mapper is used in both directions: saved data onto this view model in
        /// InitializeViewModel, and this view model onto a new data object in Save.
        /// </summary>
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;
        #endregion
        #region Private field
        /// <summary>
        /// Default bounds of -9999 and 9999 for lamp hours, exposed through the Min and Max
        /// properties; no code in this class compares LampHoursRemaining against them.
        /// </summary>
        decimal _lampHoursRemainingMin = -9999;
        decimal _lampHoursRemainingMax = 9999;
        private decimal? _lampHoursRemaining;
        private decimal? _tOCCalibrationSlopeS1Value;
        private decimal? _tOCCalibrationSlopeS2Value;
        private decimal? _tOCCalibrationSlopeS3Value;
        private decimal? _tOCCalibrationOffsetO1Value;
        private decimal? _tOCCalibrationOffsetO2Value;
        private decimal? _tOCCalibrationOffsetO3Value;
        private decimal? _tOCVerificationSlopeS1Value;
        private decimal? _tOCVerificationSlopeS2Value;
        private decimal? _tOCVerificationSlopeS3Value;
        private decimal? _tOCVerificationOffsetO1Value;
        private decimal? _tOCVerificationOffsetO2Value;
        private decimal? _tOCVerificationOffsetO3Value;
        private IndicationResult? _testResult;
        /// <summary>
        /// Starts at Three but is always overwritten from the customer's calibration type in
        /// InitializeViewModel.
        /// </summary>
        private EnabledFactors _numberOfFactors = EnabledFactors.Three;

        private DateTime? _nextCalibration;

        #endregion
        #region Public Property
        /// <summary>
        /// Get-only, so bound views always see the same instance; InitializeViewModel appends to it
        /// with AddRange, and nothing in this class clears it.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; } = new NamedList<GroupedRowCalibrationInfoBaseVM>();
        #region Calibration Info
        /// <summary>
        /// Like the other nullable properties, the setter compares before assigning, so writing the
        /// same value, including null over null, raises no notification, while null and 0 count as
        /// different.
        /// </summary>
        public decimal? LampHoursRemaining
        {
            get { return _lampHoursRemaining; }
            set
            {
                if (_lampHoursRemaining == value)
                    return;
                _lampHoursRemaining = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Uses the base Set helper rather than the explicit compare-and-raise pattern of the
        /// nullable properties.
        /// </summary>
        public decimal LampHoursRemainingMin
        {
            get { return _lampHoursRemainingMin; }
            set
            {
                Set(ref _lampHoursRemainingMin, value);
            }
        }

        public decimal LampHoursRemainingMax
        {
            get { return _lampHoursRemainingMax; }
            set
            {
                Set(ref _lampHoursRemainingMax, value);
            }
        }

        #region Calibration
        /// <summary>
        /// Calibration slopes S1 to S3 and offsets O1 to O3 share one pattern; each is saved with
        /// the F4 format when not null.
        /// </summary>
        public decimal? TOCCalibrationSlopeS1Value
        {
            get { return _tOCCalibrationSlopeS1Value; }
            set
            {
                if (_tOCCalibrationSlopeS1Value == value)
                    return;
                _tOCCalibrationSlopeS1Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TOCCalibrationSlopeS2Value
        {
            get { return _tOCCalibrationSlopeS2Value; }
            set
            {
                if (_tOCCalibrationSlopeS2Value == value)
                    return;
                _tOCCalibrationSlopeS2Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TOCCalibrationSlopeS3Value
        {
            get { return _tOCCalibrationSlopeS3Value; }
            set
            {
                if (_tOCCalibrationSlopeS3Value == value)
                    return;
                _tOCCalibrationSlopeS3Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TOCCalibrationOffsetO1Value
        {
            get { return _tOCCalibrationOffsetO1Value; }
            set
            {
                if (_tOCCalibrationOffsetO1Value == value)
                    return;
                _tOCCalibrationOffsetO1Value = value;
                RaisePropertyChanged();
            }
        }
        public decimal? TOCCalibrationOffsetO2Value
        {
            get { return _tOCCalibrationOffsetO2Value; }
            set
            {
                if (_tOCCalibrationOffsetO2Value == value)
                    return;
                _tOCCalibrationOffsetO2Value = value;
                RaisePropertyChanged();
            }
        }
        public decimal? TOCCalibrationOffsetO3Value
        {
            get { return _tOCCalibrationOffsetO3Value; }
            set
            {
                if (_tOCCalibrationOffsetO3Value == value)
                    return;
                _tOCCalibrationOffsetO3Value = value;
                RaisePropertyChanged();
            }
        }

        #endregion
        #region Verification
        /// <summary>
        /// Verification slopes and offsets mirror the calibration group and are formatted the same
        /// way in Save.
        /// </summary>
        public decimal? TOCVerificationSlopeS1Value
        {
            get { return _tOCVerificationSlopeS1Value; }
            set
            {
                if (_tOCVerificationSlopeS1Value == value)
                    return;
                _tOCVerificationSlopeS1Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TOCVerificationSlopeS2Value
        {
            get { return _tOCVerificationSlopeS2Value; }
            set
            {
                if (_tOCVerificationSlopeS2Value == value)
                    return;
                _tOCVerificationSlopeS2Value = value;
                RaisePropertyChanged();
            }
        }

        public decimal? TOCVerificationSlopeS3Value
        {
            get { return _tOCVerificationSlopeS3Value; }
            set
            {
                if (_tOCVerificationSlopeS3Value == value)
                    return;
                _tOCVerificationSlopeS3Value = value;
                RaisePropertyChanged();
            }
        }
        public decimal? TOCVerificationOffsetO1Value
        {
            get { return _tOCVerificationOffsetO1Value; }
            set
            {
                if (_tOCVerificationOffsetO1Value == value)
                    return;
                _tOCVerificationOffsetO1Value = value;
                RaisePropertyChanged();
            }
        }
        public decimal? TOCVerificationOffsetO2Value
        {
            get { return _tOCVerificationOffsetO2Value; }
            set
            {
                if (_tOCVerificationOffsetO2Value == value)
                    return;
                _tOCVerificationOffsetO2Value = value;
                RaisePropertyChanged();
            }
        }
        public decimal? TOCVerificationOffsetO3Value
        {
            get { return _tOCVerificationOffsetO3Value; }
            set
            {
                if (_tOCVerificationOffsetO3Value == value)
                    return;
                _tOCVerificationOffsetO3Value = value;
                RaisePropertyChanged();
            }
        }
        #endregion
        #region Test Information

        /// <summary>
        /// Nullable, so an unset result stays distinct from any IndicationResult value.
        /// </summary>
        public IndicationResult? TestResult
        {
            get { return _testResult; }
            set
            {
                if (_testResult == value)
                    return;
                _testResult = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Stays null until InitializeViewModel, which sets it to the current time if mapping left
        /// it empty.
        /// </summary>
        public DateTime? NextCalibration
        {
            get { return _nextCalibration; }
            set
            {
                if (_nextCalibration == value)
                    return;
                _nextCalibration = value;
                RaisePropertyChanged();
            }
        }


        #endregion
        #endregion
        /// <summary>
        /// Derived from the customer's CalibrationType in InitializeViewModel.
        /// </summary>
        public EnabledFactors NumberOfFactors
        {
            get { return _numberOfFactors; }
            set
            {
                Set(ref _numberOfFactors, value);
            }
        }


        #endregion
        #region Public Methods

        /// <summary>
        /// Returns false for any other maintenance type, for a null settings result, and when model
        /// types exist but none has a test. Example: two model types whose CalibrationTests are
        /// both empty make SelectMany empty, so Any is false.
        /// </summary>
        public override bool ShouldDisplay()
        {
            if (CurrentCertificate.Customer.MaintenanceType == MaintenanceType.Calibration)
            {
                var calModelTypes = PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
                if (calModelTypes == null)
                {
                    return false;
                }
                return calModelTypes.SelectMany(t => t.CalibrationTests).Any();
            }
            return false;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // The as cast gives null when no calibration is stored or when it is of another type,
            // which sends control to the settings branch below.
            var calData = CurrentCertificate.Calibration as CalibrationData_TOC_Basic;
            
            // This condition and the next one are exact complements, so exactly one of the two
            // branches fills CalibrationInfoData.
            if (CurrentCertificate.IsResumed && calData != null)
            {
                // Mapping onto this goes through the property setters, so the restored values
                // raise change notifications.
                _mapper.Map(calData, this);

                // Each saved row gets a child view model from the factory, created with
                // SettingName.CalibrationData as its section, and is then filled by the mapper. A
                // null saved list gives no rows. Rows are grouped by their Section, one group view
                // model per distinct value.
                CalibrationInfoData.AddRange((calData.CalibrationInfoData?.Select(si => _mapper.Map(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationData))) ?? Enumerable.Empty<CalibrationInfoBaseVM>())
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            if (!CurrentCertificate.IsResumed || calData == null)
            {
                // For a new calibration, each test of each settings model type becomes a row
                // created with its model type's Section. Example: model A with section X and tests
                // t1 and t2, and model B with section X and test t3, give one group X with three
                // rows. GroupBy keeps groups in order of first appearance.
                CalibrationInfoData.AddRange((PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
                    ?? Enumerable.Empty<CalibrationModelType>())
                    .SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // Applied only when null, so a resumed date is kept; DateTime.Now is local time.
            NextCalibration = NextCalibration ?? DateTime.Now;


            // OneFactor gives One and TwoFactors gives Two; any other type, or a null Customer,
            // gives Three.
            NumberOfFactors =
                CurrentCertificate.Customer?.CalibrationType == CalibrationType.OneFactor ? EnabledFactors.One :
                CurrentCertificate.Customer?.CalibrationType == CalibrationType.TwoFactors ? EnabledFactors.Two :
                EnabledFactors.Three;

            // Runs last, after the groups exist and the scalar values and NumberOfFactors are set.
            foreach (var ci in CalibrationInfoData)
            {
                ci.InitializeViewModel();
            }
        }

        /// <summary>
        /// Flattens the Messages of every group; LINQ defers this, so messages are read when the
        /// result is enumerated.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        protected override void Save()
        {
            // A new data object is created on each save and replaces whatever calibration the
            // certificate held.
            var d = _mapper.Map(this, _certificateDataFactory.CreateCalibrationDataFor_TocBasic());

            CurrentCertificate.Calibration = d;
            // Clearing first drops any rows the mapper copied, so the saved list is built only
            // from the active rows below.
            d.CalibrationInfoData.Clear();
            // Only rows with IsActive set are converted with ToModel. Inactive rows are not
            // stored, and since a resumed certificate rebuilds its rows from saved data, they do
            // not come back on resume.
            d.CalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(t => t.CalibrationInfoData.Where(x => x.IsActive)).Select(si => si.ToModel()));
            // F4 is the .NET fixed-point format with four decimals, so 1.5 shows as 1.5000. Each
            // value is guarded because it may be null.
            if (d.LampHoursRemaining != null) { d.LampHoursRemaining.Format = "F4"; }
            if (d.TOCCalibrationOffsetO1Value != null) { d.TOCCalibrationOffsetO1Value.Format = "F4"; }
            if (d.TOCCalibrationOffsetO2Value != null) { d.TOCCalibrationOffsetO2Value.Format = "F4"; }
            if (d.TOCCalibrationOffsetO3Value != null) { d.TOCCalibrationOffsetO3Value.Format = "F4"; }
            if (d.TOCCalibrationSlopeS1Value != null) { d.TOCCalibrationSlopeS1Value.Format = "F4"; }
            if (d.TOCCalibrationSlopeS2Value != null) { d.TOCCalibrationSlopeS2Value.Format = "F4"; }
            if (d.TOCCalibrationSlopeS3Value != null) { d.TOCCalibrationSlopeS3Value.Format = "F4"; }
            if (d.TOCVerificationOffsetO1Value != null) { d.TOCVerificationOffsetO1Value.Format = "F4"; }
            if (d.TOCVerificationOffsetO2Value != null) { d.TOCVerificationOffsetO2Value.Format = "F4"; }
            if (d.TOCVerificationOffsetO3Value != null) { d.TOCVerificationOffsetO3Value.Format = "F4"; }
            if (d.TOCVerificationSlopeS1Value != null) { d.TOCVerificationSlopeS1Value.Format = "F4"; }
            if (d.TOCVerificationSlopeS2Value != null) { d.TOCVerificationSlopeS2Value.Format = "F4"; }
            if (d.TOCVerificationSlopeS3Value != null) { d.TOCVerificationSlopeS3Value.Format = "F4"; }
            // Called last so the base save sees the finished calibration data on the certificate.
            base.Save();
        }
        /// <summary>
        /// True only when the base is valid and every group is valid; an empty list passes, because
        /// All returns true for no elements.
        /// </summary>
        public override bool IsValid => base.IsValid && CalibrationInfoData.All(i => i.IsValid);
        #endregion
    }
}
