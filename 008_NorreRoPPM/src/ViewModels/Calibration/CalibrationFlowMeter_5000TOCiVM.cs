/*
 * Backs the flow-meter and temperature calibration screen of a PPM certificate for the 5000TOCi
 * test. ShouldDisplay asks the PPM settings whether any calibration tests exist for the device
 * model and maintenance type. InitializeViewModel fills the ten decimal values and the grouped row
 * list, either from the test saved in a resumed certificate or, when there is none, from those
 * settings. Save then writes both back into a new test object on the certificate's calibration
 * data. InitializeViewModel must run before Save or IsValid, since both read CalibrationInfoData.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using ISFS.WPF.Core.ViewModels;

using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;

using NorreRo.PPM.LookupFiles;

using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;


using CFMTT5000TOCi = PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest.FlowMeterTemperatureTest_5000TOCi;
using PPMCertificate = PRIRONOR.Certificates.PPM.Models.Contracts.IPPMCertificate;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.TypeMapping;
using NorreRo.PPM.ViewModels.Factories;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;

namespace NorreRo.PPM.ViewModels.Calibration
{
    /// <summary>
    /// Screen view model whose scalar values and grouped rows are copied between the certificate
    /// model and the screen by the type mapper.
    /// </summary>
    public class CalibrationFlowMeter_5000TOCiVM : BaseVM<PPMCertificate>
    {
        #region Private Fields

        /// <summary>
        /// Builds the per-row and per-section child view models in both InitializeViewModel
        /// branches.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Copies the decimal values and rows in both directions: from the saved test into this
        /// object on resume, and from this object into a new test in Save.
        /// </summary>
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Creates the calibration container when the certificate holds none of the expected type,
        /// and a new test object on every Save.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;

        /// <summary>
        /// Backing fields for the ten values; nothing in this class derives them, they only arrive
        /// through the mapper or a binding.
        /// </summary>
        private decimal? _flowSlopeValue;
        private decimal? _flowOffsetValue;
        private decimal? _flowVerificationSlopeFValue;
        private decimal? _flowVerificationOffsetFValue;
        private decimal? _temperatureCalibrationSlopeT1Value;
        private decimal? _temperatureCalibrationOffsetT1Value;
        private decimal? _temperatureVerificationSlopeT1Value;
        private decimal? _temperatureVerificationSlopeT2Value;
        private decimal? _temperatureVerificationOffsetT1Value;
        private decimal? _temperatureVerificationOffsetT2Value;

        #endregion Private Fields

        #region Constractor

        public CalibrationFlowMeter_5000TOCiVM(PPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            // Created before anything else, and the property is get-only, so this one list
            // instance is what both InitializeViewModel branches append to.
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
		    // When the user moves on, the certificate specification checks this screen's changes;
		    // the handler is attached once per instance.
		    OnMovingNext += ()=>CurrentCertificate.Specification.VerifyChanges(this);
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        #endregion Constractor

        #region Public Properties

        /// <summary>
        /// Returns true only when the maintenance type is set and the settings give at least one
        /// test across all returned models; two models with zero tests each still give false.
        /// </summary>
        public override bool ShouldDisplay()
        {
            if (CurrentCertificate.Customer.MaintenanceType != default(MaintenanceType))
            {
                // Uses the same lookup arguments as the fresh branch of InitializeViewModel, so
                // the screen shows exactly when that branch would find rows.
                var models = PPMSettings.GetCalibrationTests(SettingName.CalibrationFlowMeter,
                    SettingType.General,
                    CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
                if (models == null) return false;
                return models.SelectMany(t => t.CalibrationTests).Any();
            }
            return false;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Both casts give null when the calibration is missing or of another type, which sends
            // control to the settings branch below.
            var calibration = CurrentCertificate.Calibration as PRIRONOR.Certificates.PPM.Models.CalibrationData.CalibrationData_TOC_Full;
            var ct = calibration?.FlowMeterTemperatureTest as CFMTT5000TOCi;

            if (CurrentCertificate.IsResumed && ct != null)
            {
                // On resume, the ten decimal values are copied from the saved test into this view
                // model first.
                _mapper.Map(ct, this);

                // Each saved row gets a new child view model, which the mapper then fills; the
                // rows are grouped by Section, and a null row list gives no groups.
                CalibrationInfoData.AddRange(
                    (ct.FlowMeterCalibrationInfoData?.Select(si =>
                        _mapper.Map(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationFlowMeter)))
                                ?? Enumerable.Empty<CalibrationInfoBaseVM>()
                    ).GroupBy(grp => grp.Section)
                    .Select(grp =>
                        _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // The exact complement of the condition above, so exactly one branch fills the list.
            if (!CurrentCertificate.IsResumed || ct == null)
            {
                // A null settings result becomes an empty sequence, leaving the screen with no
                // groups.
                CalibrationInfoData.AddRange(
                (PPMSettings.GetCalibrationTests(SettingName.CalibrationFlowMeter,
                            SettingType.General,
                            CurrentCertificate.Device.Model,
                            CurrentCertificate.Customer.MaintenanceType) ?? Enumerable.Empty<CalibrationModelType>())
                .SelectMany(m => m.CalibrationTests,
                    (m, t) => _mapper.Map(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // Groups are initialised only after the list is complete; nothing clears the list in
            // this method, so each call appends to what it already holds.
            foreach (var pp in CalibrationInfoData)
            {
                pp.InitializeViewModel();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattened lazily, so the messages reflect the groups' state when the result is
            // enumerated.
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        protected override void Save()
        {
            // An existing calibration of the expected type is reused; one of any other type is
            // replaced by a new container and drops off the certificate.
            var calibration = (CurrentCertificate.Calibration as PRIRONOR.Certificates.PPM.Models.CalibrationData.CalibrationData_TOC_Full) ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();

            CurrentCertificate.Calibration = calibration;

            // A new test object is built on every Save, so the previously stored test is replaced,
            // not updated in place.
            var ft = _mapper.Map(this, _certificateDataFactory.CreateFlowMeterTemperatureTestFor_5000ToCi());

            calibration.FlowMeterTemperatureTest = ft;

            // Clearing first means the list holds exactly the current rows, whatever the new
            // object starts with.
            ft.FlowMeterCalibrationInfoData.Clear();

            // Rows are flattened group by group, in list order, and each is converted with its own
            // ToModel.
            ft.FlowMeterCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(grp =>
                    grp.CalibrationInfoData).
                Select(si => si.ToModel()));

            // "F4" is .NET fixed-point with four decimals, so 1.23456 is shown as 1.2346; each
            // value object is touched only when present.
            if (ft.FlowOffsetValue != null)
            {
                ft.FlowOffsetValue.Format = "F4";
            }

            if (ft.FlowSlopeValue != null)
            {
                ft.FlowSlopeValue.Format = "F4";
            }

            if (ft.FlowVerificationOffsetFValue != null)
            {
                ft.FlowVerificationOffsetFValue.Format = "F4";
            }

            if (ft.FlowVerificationSlopeFValue != null)
            {
                ft.FlowVerificationSlopeFValue.Format = "F4";
            }

            // Same four-decimal format for the temperature calibration and verification values.
            if (ft.TemperatureCalibrationOffsetT1Value != null)
            {
                ft.TemperatureCalibrationOffsetT1Value.Format = "F4";
            }

            if (ft.TemperatureCalibrationSlopeT1Value != null)
            { 
                ft.TemperatureCalibrationSlopeT1Value.Format = "F4";
            }

            if (ft.TemperatureVerificationOffsetT1Value != null)
            { 
                ft.TemperatureVerificationOffsetT1Value.Format = "F4";
            }

            if (ft.TemperatureVerificationOffsetT2Value != null)
            {
                ft.TemperatureVerificationOffsetT2Value.Format = "F4";
            }

            if (ft.TemperatureVerificationSlopeT1Value != null)
            {
                ft.TemperatureVerificationSlopeT1Value.Format = "F4";
            }

            if (ft.TemperatureVerificationSlopeT2Value != null)
            {
                ft.TemperatureVerificationSlopeT2Value.Format = "F4";
            }

            // Called last, after the calibration and test are fully attached to the certificate.
            base.Save();
        }

        public override bool IsValid
        {
            get
            {
                // Base validity is checked first; All returns true on an empty list, so with no
                // groups the result rests on the base check alone.
                if (base.IsValid)
                {
                    return CalibrationInfoData.All(i => i.IsValid);
                }

                return false;
            }
        }

        #endregion Public Properties

        #region Calibration Info

        /// <summary>
        /// Get-only: the instance is fixed at construction and filled by InitializeViewModel.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }
        #endregion Calibration Info

        #region RFB

        public decimal? FlowSlopeValue
        {
            get
            {
                return _flowSlopeValue;
            }
            set
            {
                // Lifted decimal? equality treats two nulls as equal and null differs from 0;
                // decimal equality ignores scale, so setting 1.50 over 1.5 raises no notification.
                if (_flowSlopeValue == value) return;

                _flowSlopeValue = value;
                // The string must match the property name exactly for bindings to refresh.
                RaisePropertyChanged("FlowSlopeValue");
            }
        }

        public decimal? FlowOffsetValue
        {
            get
            {
                return _flowOffsetValue;
            }
            set
            {
                if (_flowOffsetValue == value) return;

                _flowOffsetValue = value;
                RaisePropertyChanged("FlowOffsetValue");
            }
        }

        public decimal? FlowVerificationSlopeFValue
        {
            get
            {
                return _flowVerificationSlopeFValue;
            }
            set
            {
                if (_flowVerificationSlopeFValue == value) return;

                _flowVerificationSlopeFValue = value;
                RaisePropertyChanged("FlowVerificationSlopeFValue");
            }
        }

        public decimal? FlowVerificationOffsetFValue
        {
            get
            {
                return _flowVerificationOffsetFValue;
            }
            set
            {
                if (_flowVerificationOffsetFValue == value) return;

                _flowVerificationOffsetFValue = value;
                RaisePropertyChanged("FlowVerificationOffsetFValue");
            }
        }

        public decimal? TemperatureCalibrationSlopeT1Value
        {
            get
            {
                return _temperatureCalibrationSlopeT1Value;
            }
            set
            {
                // Same rule as the flow setters, written as a guarded block instead of an early
                // return.
                if (_temperatureCalibrationSlopeT1Value != value)
                {
                    _temperatureCalibrationSlopeT1Value = value;
                    RaisePropertyChanged("TemperatureCalibrationSlopeT1Value");
                }
            }
        }

        public decimal? TemperatureCalibrationOffsetT1Value
        {
            get
            {
                return _temperatureCalibrationOffsetT1Value;
            }
            set
            {
                if (_temperatureCalibrationOffsetT1Value != value)
                {
                    _temperatureCalibrationOffsetT1Value = value;
                    RaisePropertyChanged("TemperatureCalibrationOffsetT1Value");
                }
            }
        }

        public decimal? TemperatureVerificationSlopeT1Value
        {
            get
            {
                return _temperatureVerificationSlopeT1Value;
            }
            set
            {
                if (_temperatureVerificationSlopeT1Value != value)
                {
                    _temperatureVerificationSlopeT1Value = value;
                    RaisePropertyChanged("TemperatureVerificationSlopeT1Value");
                }
            }
        }

        public decimal? TemperatureVerificationSlopeT2Value
        {
            get
            {
                return _temperatureVerificationSlopeT2Value;
            }
            set
            {
                if (_temperatureVerificationSlopeT2Value != value)
                {
                    _temperatureVerificationSlopeT2Value = value;
                    RaisePropertyChanged("TemperatureVerificationSlopeT2Value");
                }
            }
        }

        public decimal? TemperatureVerificationOffsetT1Value
        {
            get
            {
                return _temperatureVerificationOffsetT1Value;
            }
            set
            {
                if (_temperatureVerificationOffsetT1Value != value)
                {
                    _temperatureVerificationOffsetT1Value = value;
                    RaisePropertyChanged("TemperatureVerificationOffsetT1Value");
                }
            }
        }

        public decimal? TemperatureVerificationOffsetT2Value
        {
            get
            {
                return _temperatureVerificationOffsetT2Value;
            }
            set
            {
                if (_temperatureVerificationOffsetT2Value != value)
                {
                    _temperatureVerificationOffsetT2Value = value;
                    RaisePropertyChanged("TemperatureVerificationOffsetT2Value");
                }
            }
        }

        #endregion RFB
    }

    /// <summary>
    /// Declares no rules of its own; any validation comes from MiraCalBaseValidator closed over
    /// this view model type.
    /// </summary>
    public class CalibrationFlowMeter_5000TOCiVMValidator : MiraCalBaseValidator<CalibrationFlowMeter_5000TOCiVM>
    {
    }
}
