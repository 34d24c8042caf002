/*
 * A calibration screen for a 5000 TOC certificate that holds ten nullable decimal flow and
 * temperature coefficients and a list of calibration-info rows grouped by section.
 * InitializeViewModel fills the coefficients and rows from the saved flow-meter temperature test
 * when the certificate is resumed and one exists. Otherwise it builds rows from the PPMSettings
 * calibration tests for the device model and maintenance type. Save maps everything onto a newly
 * created test object, replaces its row list, sets an "F4" format on each present coefficient and
 * then calls the base Save. Validity and messages combine the base view model with every row
 * group.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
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
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.Certificates.PPM.Specification;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationFlowMeter_5000TOCVM : BaseVM<IPPMCertificate>
    {
        #region Private Fields

        /// <summary>
        /// Creates the per-row view models and the section groups that wrap them, in both the
        /// resumed and the fresh initialization paths.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Copies coefficients from the saved test into this view model on resume, and from this
        /// view model onto a new test object in Save.
        /// </summary>
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies new TOC_Full calibration data and 5000 TOC test objects when Save has nothing
        /// of the right type to reuse.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;

        /// <summary>
        /// Backing fields for the coefficient properties; null means no value has been entered or
        /// mapped.
        /// </summary>
        private decimal? _flowMultValue;
        private decimal? _flowAdderFValue;
        private decimal? _flowVerificationMultFValue;
        private decimal? _flowVerificationAdderFValue;
        private decimal? _temperatureCalibrationMultT1Value;
        private decimal? _temperatureCalibrationAdderT1Value;
        private decimal? _temperatureVerificationMultT1Value;
        private decimal? _temperatureVerificationMultT2Value;
        private decimal? _temperatureVerificationAdderT1Value;
        private decimal? _temperatureVerificationAdderT2Value;

        #endregion

        public CalibrationFlowMeter_5000TOCVM(
            IPPMCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            // Created here so ShouldDisplay, IsValid and GetChildMessages can enumerate it even
            // before InitializeViewModel runs.
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();

            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;

            // Each forward navigation has the certificate's specification check the changes
            // against this view model.
            OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        public override bool ShouldDisplay()
        {
            // The NoAdjust maintenance type hides the screen whatever the settings contain.
            if (CurrentCertificate.Customer.MaintenanceType == MaintenanceType.NoAdjust) return false;
            var data = PPMSettings.GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General,
                CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);

            // Shows the screen only if at least one test exists across all returned models. Two
            // models with zero tests each give false, and so does a null result.
            return data != null && data.SelectMany(t => t.CalibrationTests).Any();
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Both steps use "as", so the result is null when the calibration is not TOC_Full or
            // its test is not the 5000 TOC type. The code then falls through to the fresh path
            // below.
            var calibrationInfos = (CurrentCertificate.Calibration as CalibrationData_TOC_Full)
                ?.FlowMeterTemperatureTest as FlowMeterTemperatureTest_5000TOC;

            if (CurrentCertificate.IsResumed && calibrationInfos != null)
            {
                // Restores the ten coefficients from the saved test before the rows are rebuilt.
                _mapper.Map(calibrationInfos, this);

                // A null saved row list becomes empty. Each row view model is created by the
                // factory and then filled by the mapper. This path passes the setting name where
                // the fresh path passes the model's section. The rows are then grouped by each
                // row's Section.
                CalibrationInfoData.AddRange((calibrationInfos.FlowMeterCalibrationInfoData?
                    .Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si,
                        _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationFlowMeter)))
                    ?? Enumerable.Empty<CalibrationInfoBaseVM>())
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // This is the exact negation of the resume condition, so exactly one of the two
            // branches runs. A resumed certificate without a saved 5000 TOC test still gets rows
            // built from settings.
            if (!CurrentCertificate.IsResumed || calibrationInfos == null)
                CalibrationInfoData.AddRange((PPMSettings
                    .GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General,
                        CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
                    ?? Enumerable.Empty<CalibrationModelType>())
                    .SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map(t,
                        _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));

            // Groups are initialized only after the whole list is built.
            foreach (var si in CalibrationInfoData)
                si.InitializeViewModel();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattens every group's messages into one sequence for the base view model.
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        protected override void Save()
        {
            // Reuses existing TOC_Full calibration data so its other contents stay. Any other
            // type, or null, is replaced with new data from the factory.
            var calibrationInfos = CurrentCertificate.Calibration as CalibrationData_TOC_Full
                                   ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
            CurrentCertificate.Calibration = calibrationInfos;

            // The mapping target is always a newly created test object, which then replaces
            // whatever test the calibration data held.
            var flowMeterTemperatureTest =
                _mapper.Map(this, _certificateDataFactory.CreateFlowMeterTemperatureTestFor_5000Toc());
            calibrationInfos.FlowMeterTemperatureTest = flowMeterTemperatureTest;

            // The list is cleared first so that rows already placed there by the factory or the
            // mapper are not duplicated by AddRange.
            flowMeterTemperatureTest.FlowMeterCalibrationInfoData.Clear();
            flowMeterTemperatureTest.FlowMeterCalibrationInfoData.AddRange(CalibrationInfoData
                .SelectMany(grp => grp.CalibrationInfoData)
                .Select(si => si.ToModel()));

            // Only coefficients that were mapped to an object get a format. "F4" is the standard
            // .NET fixed-point format with four decimals, so 1.5 would render as 1.5000.
            if (flowMeterTemperatureTest.TemperatureCalibrationAdderT1Value != null)
                flowMeterTemperatureTest.TemperatureCalibrationAdderT1Value.Format = "F4";
            if (flowMeterTemperatureTest.TemperatureCalibrationMultT1Value != null)
                flowMeterTemperatureTest.TemperatureCalibrationMultT1Value.Format = "F4";
            if (flowMeterTemperatureTest.TemperatureVerificationAdderT1Value != null)
                flowMeterTemperatureTest.TemperatureVerificationAdderT1Value.Format = "F4";
            if (flowMeterTemperatureTest.TemperatureVerificationAdderT2Value != null)
                flowMeterTemperatureTest.TemperatureVerificationAdderT2Value.Format = "F4";
            if (flowMeterTemperatureTest.TemperatureVerificationMultT1Value != null)
                flowMeterTemperatureTest.TemperatureVerificationMultT1Value.Format = "F4";
            if (flowMeterTemperatureTest.TemperatureVerificationMultT2Value != null)
                flowMeterTemperatureTest.TemperatureVerificationMultT2Value.Format = "F4";
            if (flowMeterTemperatureTest.FlowAdderFValue != null)
                flowMeterTemperatureTest.FlowAdderFValue.Format = "F4";
            if (flowMeterTemperatureTest.FlowMultValue != null)
                flowMeterTemperatureTest.FlowMultValue.Format = "F4";
            if (flowMeterTemperatureTest.FlowVerificationAdderFValue != null)
                flowMeterTemperatureTest.FlowVerificationAdderFValue.Format = "F4";
            if (flowMeterTemperatureTest.FlowVerificationMultFValue != null)
                flowMeterTemperatureTest.FlowVerificationMultFValue.Format = "F4";


            // Runs after the certificate model is fully updated, so the base save works on the new
            // test data.
            base.Save();
        }

        public override bool IsValid
        {
            get
            {
                // Short-circuits, so the groups are checked only when the base view model is
                // valid. An empty group list adds no failures.
                return base.IsValid && CalibrationInfoData.All(i => i.IsValid);
            }
        }

        /// <summary>
        /// Getter-only: the list instance is fixed and is filled or read in place.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        #region Properties - FM+Temperature

        /// <summary>
        /// Every coefficient setter follows this pattern. Nullable equality treats null == null as
        /// equal, so no change event is raised then. Decimal equality ignores scale, so setting
        /// 2.00 over 2.0 keeps 2.0 and raises nothing.
        /// </summary>
        public decimal? FlowMultValue
        {
            get { return _flowMultValue; }
            set
            {
                if (_flowMultValue == value) return;
                _flowMultValue = value;
                RaisePropertyChanged(nameof(FlowMultValue));
            }
        }

        public decimal? FlowAdderFValue
        {
            get { return _flowAdderFValue; }
            set
            {
                if (_flowAdderFValue == value) return;
                _flowAdderFValue = value;
                RaisePropertyChanged(nameof(FlowAdderFValue));
            }
        }

        /// <summary>
        /// The verification coefficients are stored separately from the calibration ones above, and
        /// each is also formatted independently in Save.
        /// </summary>
        public decimal? FlowVerificationMultFValue
        {
            get { return _flowVerificationMultFValue; }
            set
            {
                if (_flowVerificationMultFValue == value) return;
                _flowVerificationMultFValue = value;
                RaisePropertyChanged(nameof(FlowVerificationMultFValue));
            }
        }

        public decimal? FlowVerificationAdderFValue
        {
            get { return _flowVerificationAdderFValue; }
            set
            {
                if (_flowVerificationAdderFValue == value) return;
                _flowVerificationAdderFValue = value;
                RaisePropertyChanged(nameof(FlowVerificationAdderFValue));
            }
        }

        /// <summary>
        /// The temperature coefficients carry T1, and for verification also T2, each with its own
        /// field and change notification.
        /// </summary>
        public decimal? TemperatureCalibrationMultT1Value
        {
            get { return _temperatureCalibrationMultT1Value; }
            set
            {
                if (_temperatureCalibrationMultT1Value == value) return;
                _temperatureCalibrationMultT1Value = value;
                RaisePropertyChanged(nameof(TemperatureCalibrationMultT1Value));
            }
        }

        public decimal? TemperatureCalibrationAdderT1Value
        {
            get { return _temperatureCalibrationAdderT1Value; }
            set
            {
                if (_temperatureCalibrationAdderT1Value == value) return;
                _temperatureCalibrationAdderT1Value = value;
                RaisePropertyChanged(nameof(TemperatureCalibrationAdderT1Value));
            }
        }

        public decimal? TemperatureVerificationMultT1Value
        {
            get { return _temperatureVerificationMultT1Value; }
            set
            {
                if (_temperatureVerificationMultT1Value == value) return;
                _temperatureVerificationMultT1Value = value;
                RaisePropertyChanged(nameof(TemperatureVerificationMultT1Value));
            }
        }

        public decimal? TemperatureVerificationMultT2Value
        {
            get { return _temperatureVerificationMultT2Value; }
            set
            {
                if (_temperatureVerificationMultT2Value == value) return;
                _temperatureVerificationMultT2Value = value;
                RaisePropertyChanged(nameof(TemperatureVerificationMultT2Value));
            }
        }

        public decimal? TemperatureVerificationAdderT1Value
        {
            get { return _temperatureVerificationAdderT1Value; }
            set
            {
                if (_temperatureVerificationAdderT1Value == value) return;
                _temperatureVerificationAdderT1Value = value;
                RaisePropertyChanged(nameof(TemperatureVerificationAdderT1Value));
            }
        }

        public decimal? TemperatureVerificationAdderT2Value
        {
            get { return _temperatureVerificationAdderT2Value; }
            set
            {
                if (_temperatureVerificationAdderT2Value == value) return;
                _temperatureVerificationAdderT2Value = value;
                RaisePropertyChanged(nameof(TemperatureVerificationAdderT2Value));
            }
        }

        #endregion
    }
    /// <summary>
    /// Adds no rules in its own constructor, so validation of this view model comes only from what
    /// MiraCalBaseValidator defines.
    /// </summary>
    public class CalibrationFlowMeter_5000TOCVMValidator : MiraCalBaseValidator<CalibrationFlowMeter_5000TOCVM>
    {
        public CalibrationFlowMeter_5000TOCVMValidator()
            : base()
        {

        }
    }
}
