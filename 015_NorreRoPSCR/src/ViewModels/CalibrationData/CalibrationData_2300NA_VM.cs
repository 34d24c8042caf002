/*
 * Backs one calibration-data screen of a PSCR certificate as a child of CalibrationDataVM. When
 * the screen is initialized it either copies a stored CalibrationData_2300NA into its properties
 * (for a resumed certificate) or seeds the four limit-range keys with defaults. Each of the four
 * measurements has a nullable value, a range key whose label comes from Translations, and a
 * computed pass/fail result. The value setters also refresh that result. On the parent's save, the
 * properties are mapped into a freshly created CalibrationData_2300NA that replaces the
 * certificate's calibration data, and the validator requires every value within ±999.9999.
 */
using System.Linq;
using FluentValidation;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using NorreRo.Core;
using NorreRo.Core.Common;
using static NorreRo.Core.Common.Extensions;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.CalibrationData {
    public class CalibrationData_2300NA_VM : BaseChildVM<IPSCRCertificate, CalibrationDataVM> {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// The same mapper copies stored data into this view model on initialize and copies this
        /// view model out to a new data object on save.
        /// </summary>
        private readonly ITypeMapper _mapper;

        public CalibrationData_2300NA_VM(IPSCRCertificate certificate, IProxy proxy,
                                    ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
                                    ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, CalibrationDataVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm) {
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
            _mapper = mapper;
        }

        public override void InitializeViewModel() {
            // Base initialization runs first, so CurrentCertificate is read only after the base
            // has done its setup.
            base.InitializeViewModel();

            // Retrieve CalibrationData from CurrentCertificate.
            if (CurrentCertificate.IsResumed) {
                // The data is mapped only when the stored object is this model's type; otherwise
                // the values stay null, every tolerance result is null, and the range keys are
                // left unset.
                if (CurrentCertificate.CalibrationData is CalibrationData_2300NA) {
                    _mapper.Map(CurrentCertificate.CalibrationData, this);
                }
            } else {
                // These keys are suffixes of translation keys, e.g. "52_To_62" is looked up as
                // "Label_52_To_62". Nothing links them to the limit constants in the tolerance
                // getters, so both must be changed together.
                AutoSlopeLimitRange = "52_To_62";
                AutoOffsetLimitRange = "25_To_85";

                ElectrodeSlopeLimitRange = "Greater_55";
                ElectrodeOffsetLimitRange = "Between__15_15";
            }
        }

        /// <summary>
        /// The four *Name properties are computed from Translations and have no setters, so this is
        /// the only place their change is announced after a language switch.
        /// </summary>
        protected override void TranslationsUpdated() {
            base.TranslationsUpdated();

            RaisePropertyChanged(() => AutoSlopeLimitRangeName);
            RaisePropertyChanged(() => AutoOffsetLimitRangeName);
            RaisePropertyChanged(() => ElectrodeSlopeLimitRangeName);
            RaisePropertyChanged(() => ElectrodeOffsetLimitRangeName);
        }

        /// <summary>
        /// Runs each time the parent saves and builds a new data object every time instead of
        /// updating the previous one.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args) {
            base.ParentSaved(sender, args);
            
            var calData = _certificateDataFactory.CreateCalibrationDataFor_2300NA();
            CurrentCertificate.CalibrationData = _mapper.Map<CalibrationData_2300NA_VM, CalibrationData_2300NA>(this, calData);

            // "F4" is the .NET fixed-point format with four decimals, matching the four decimal
            // places allowed by the validator's ±999.9999 bounds.
            calData.AutoOffsetValue.Format = calData.AutoSlopeValue.Format = calData.ElectrodeOffsetValue.Format = calData.ElectrodeSlopeValue.Format = "F4";
        }

        public decimal Incrementation
        {
            // Read from the settings on every get rather than cached, so a settings change is
            // picked up the next time the binding reads it.
            get { return PSCRSettings.GetFormatting(SettingName.CalibrationData, SettingType.Screen).Incrementation; }
        }

        public decimal Decrementation
        {
            get
            {
                return PSCRSettings.GetFormatting(SettingName.CalibrationData, SettingType.Screen).Decrementation;
            }
        }

        private decimal? _autoSlopeValue;

        public decimal? AutoSlopeValue
        {
            get { return _autoSlopeValue; }
            set
            {
                // Skipping equal values, including null to null, avoids redundant notifications
                // for the value and its dependent result.
                if (_autoSlopeValue == value) return;

                _autoSlopeValue = value;
                RaisePropertyChanged(() => AutoSlopeValue);
                // AutoSlopeToleranceResult has no backing field, so bindings only re-read it when
                // it is raised here.
                RaisePropertyChanged(() => AutoSlopeToleranceResult);
            }
        }

        public string AutoSlopeLimitRangeName
        {
            // Returns the translated label for "Label_" plus the current key, or an empty string
            // when Translations has no such entry.
            get { return Translations.ContainsKey("Label_" + AutoSlopeLimitRange) ? Translations["Label_" + AutoSlopeLimitRange] : string.Empty; }
        }

        private string _autoSlopeLimitRange;

        public string AutoSlopeLimitRange
        {
            get { return _autoSlopeLimitRange; }
            set
            {
                if (_autoSlopeLimitRange == value) return;

                _autoSlopeLimitRange = value;
                RaisePropertyChanged(() => AutoSlopeLimitRange);
            }
        }

        /// <summary>
        /// Inclusive range 52 to 62: 52 and 62 pass, 51.9999 and 62.0001 fail. With no value
        /// entered the result is null, meaning no verdict rather than a failure.
        /// </summary>
        public IndicationResult? AutoSlopeToleranceResult
        {
            get
            {
                const int lowerLimit = 52;
                const int upperLimit = 62;

                if (!AutoSlopeValue.HasValue) return null;

                return (AutoSlopeValue >= lowerLimit && AutoSlopeValue <= upperLimit ? IndicationResult.Pass : IndicationResult.Fail);
            }
        }

        private decimal? _autoOffsetValue;

        public decimal? AutoOffsetValue
        {
            get { return _autoOffsetValue; }
            set
            {
                if (_autoOffsetValue == value) return;

                _autoOffsetValue = value;
                RaisePropertyChanged(() => AutoOffsetValue);
                // Keeps the offset verdict in step with the value, as the slope setter does.
                RaisePropertyChanged(() => AutoOffsetToleranceResult);
            }
        }

        public string AutoOffsetLimitRangeName
        {
            get { return Translations.ContainsKey("Label_" + AutoOffsetLimitRange) ? Translations["Label_" + AutoOffsetLimitRange] : string.Empty; }
        }

        private string _autoOffsetLimitRange;

        public string AutoOffsetLimitRange
        {
            get { return _autoOffsetLimitRange; }
            set
            {
                if (_autoOffsetLimitRange == value) return;

                _autoOffsetLimitRange = value;
                RaisePropertyChanged(() => AutoOffsetLimitRange);
            }
        }

        /// <summary>
        /// Inclusive range 25 to 85: 25 and 85 pass, 24.9 and 85.5 fail. Null when no value has
        /// been entered.
        /// </summary>
        public IndicationResult? AutoOffsetToleranceResult
        {
            get
            {
                const int lowerLimit = 25;
                const int upperLimit = 85;

                if (!AutoOffsetValue.HasValue) return null;

                return (AutoOffsetValue >= lowerLimit && AutoOffsetValue <= upperLimit ? IndicationResult.Pass : IndicationResult.Fail);
            }
        }

        private decimal? _electrodeSlopeValue;

        public decimal? ElectrodeSlopeValue
        {
            get { return _electrodeSlopeValue; }
            set
            {
                if (_electrodeSlopeValue == value) return;

                _electrodeSlopeValue = value;
                RaisePropertyChanged(() => ElectrodeSlopeValue);
                // Refreshes the electrode slope verdict whenever its value changes.
                RaisePropertyChanged(() => ElectrodeSlopeToleranceResult);
            }
        }

        public string ElectrodeSlopeLimitRangeName
        {
            get { return Translations.ContainsKey("Label_" + ElectrodeSlopeLimitRange) ? Translations["Label_" + ElectrodeSlopeLimitRange] : string.Empty; }
        }

        private string _electrodeSlopeLimitRange;

        public string ElectrodeSlopeLimitRange
        {
            get { return _electrodeSlopeLimitRange; }
            set
            {
                if (_electrodeSlopeLimitRange == value) return;

                _electrodeSlopeLimitRange = value;
                RaisePropertyChanged(() => ElectrodeSlopeLimitRange);
            }
        }

        /// <summary>
        /// Strict comparison, unlike the other three ranges: exactly 55 fails and 55.0001 passes.
        /// This matches the default key "Greater_55".
        /// </summary>
        public IndicationResult? ElectrodeSlopeToleranceResult
        {
            get
            {
                const int threshold = 55;

                if (!ElectrodeSlopeValue.HasValue) return null;

                return (ElectrodeSlopeValue > threshold ? IndicationResult.Pass : IndicationResult.Fail);
            }
        }

        private decimal? _electrodeOffsetValue;

        public decimal? ElectrodeOffsetValue
        {
            get { return _electrodeOffsetValue; }
            set
            {
                if (_electrodeOffsetValue == value) return;

                _electrodeOffsetValue = value;
                RaisePropertyChanged(() => ElectrodeOffsetValue);
                // Refreshes the electrode offset verdict whenever its value changes.
                RaisePropertyChanged(() => ElectrodeOffsetToleranceResult);
            }
        }

        public string ElectrodeOffsetLimitRangeName
        {
            get { return Translations.ContainsKey("Label_" + ElectrodeOffsetLimitRange) ? Translations["Label_" + ElectrodeOffsetLimitRange] : string.Empty; }
        }

        private string _electrodeOffsetLimitRange;

        public string ElectrodeOffsetLimitRange
        {
            get { return _electrodeOffsetLimitRange; }
            set
            {
                if (_electrodeOffsetLimitRange == value) return;

                _electrodeOffsetLimitRange = value;
                RaisePropertyChanged(() => ElectrodeOffsetLimitRange);
            }
        }

        /// <summary>
        /// Inclusive symmetric range: -15 and 15 pass, -15.5 and 15.5 fail. Null when no value has
        /// been entered.
        /// </summary>
        public IndicationResult? ElectrodeOffsetToleranceResult
        {
            get
            {
                const int lowerLimit = -15;
                const int upperLimit = 15;

                if (!ElectrodeOffsetValue.HasValue) return null;

                return (ElectrodeOffsetValue >= lowerLimit && ElectrodeOffsetValue <= upperLimit ? IndicationResult.Pass : IndicationResult.Fail);
            }
        }
    }

    /// <summary>
    /// Checks only presence and overall magnitude. A value outside its tolerance, such as an auto
    /// offset of 90, still validates and simply shows a Fail result.
    /// </summary>
    public class CalibrationData_2300NA_VMValidator : MiraCalBaseValidator<CalibrationData_2300NA_VM> {
        public CalibrationData_2300NA_VMValidator() {
            // The messages are key strings: "RuleReq_Value" when the value is empty and
            // "RuleRange_Value" when it is out of bounds.
            RuleFor(x => x.AutoSlopeValue)
                .NotEmpty().WithMessage("RuleReq_Value")
                .Must((vm, x) => {
                    // Inclusive bounds: 999.9999 passes and 1000 fails. The HasValue test makes a
                    // null value fail this rule as well.
                    return (x.HasValue && x >= -999.9999M && x <= 999.9999M);
                }).WithMessage("RuleRange_Value");
            RuleFor(x => x.AutoOffsetValue)
                .NotEmpty().WithMessage("RuleReq_Value")
                .Must((vm, x) => {
                    return (x.HasValue && x >= -999.9999M && x <= 999.9999M);
                }).WithMessage("RuleRange_Value");

            // The electrode rules use the same required check and the same ±999.9999 bounds as the
            // auto rules, even though their tolerance ranges differ.
            RuleFor(x => x.ElectrodeSlopeValue)
                .NotEmpty().WithMessage("RuleReq_Value")
                .Must((vm, x) => {
                    return (x.HasValue && x >= -999.9999M && x <= 999.9999M);
                }).WithMessage("RuleRange_Value");
            RuleFor(x => x.ElectrodeOffsetValue)
                .NotEmpty().WithMessage("RuleReq_Value")
                .Must((vm, x) => {
                    // Negative offsets down to -999.9999 pass here, while the tolerance getter
                    // still reports Fail for anything below -15.
                    return (x.HasValue && x >= -999.9999M && x <= 999.9999M);
                }).WithMessage("RuleRange_Value");
        }
    }
}
