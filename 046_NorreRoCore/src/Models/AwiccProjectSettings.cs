/*
 * Loads the AWICC view's settings into a sealed object. Initialize reads each value from
 * SettingsCollector.Instance under AwiccViewName with one of the key constants and assigns it
 * through an object initializer. The setters are private, so Initialize is the only place in this
 * class that sets them. An instance made with the implicit public constructor keeps false, null
 * and zero defaults. Numeric reads are converted to decimal or nullable decimal at load time.
 */
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models
{
    public sealed class AwiccProjectSettings : IAwiccProjectSettings
    {
        /// <summary>
        /// Every read pairs a key with this view name, so keys such as Setting1 here name different
        /// entries from the same key text in the ACC and BTR settings.
        /// </summary>
        public const string AwiccViewName = "AWICC Settings";

        public const string IncludeResolutionZeroLoadUncertaintySetting = "Setting1";
        public const string AllowedCelsiusTemperatureDeviationSetting = "Setting2";
        public const string AllowedFahrenheitTemperatureDeviationSetting = "Setting3";
        public const string WorkInstructionNumberCheckweighersNonAccreditedSetting = "Setting4";
        public const string WorkInstructionNumberCatchweighersNonAccreditedSetting = "Setting5";
        public const string FormNumberCheckweighersNonAccreditedSetting = "Setting6";
        public const string FormNumberCatchweighersNonAccreditedSetting = "Setting7";
        public const string CalibrationProcedureForDynamicTestSetting = "Setting8";
        public const string CalibrationProcedureForStaticTestSetting = "Setting9";
        public const string TemperatureDifferenceInKelvinSetting = "Setting10";
        public const string DisableFixedAndOpenRemarksSetting = "Setting11";
        public const string AllowCertificateForAWITypeCatchweigherSetting = "Setting12";
        public const string AllowCertificateForAWITypeCheckweigherSetting = "Setting13";
        public const string KdFactorSetting = "Setting14";
        /// <summary>
        /// MIDWorkInstructions is a key constant even though it lacks the Setting suffix; the value
        /// read with it fills the MIDWorkInstruction property.
        /// </summary>
        public const string MIDWorkInstructions = "Setting15";

        public bool IncludeResolutionZeroLoadUncertainty { get; private set; }
        /// <summary>
        /// Nullable decimals filled by an explicit cast of the read; the temperature reads pass no
        /// last argument, unlike KdFactor below.
        /// </summary>
        public decimal? AllowedCelsiusTemperatureDeviation { get; private set; }
        public decimal? AllowedFahrenheitTemperatureDeviation { get; private set; }
        public string WorkInstructionNumberCheckweighersNonAccredited { get; private set; }
        public string WorkInstructionNumberCatchweighersNonAccredited { get; private set; }
        public string FormNumberCheckweighersNonAccredited { get; private set; }
        public string FormNumberCatchweighersNonAccredited { get; private set; }
        public decimal? TemperatureDifferenceInKelvin { get; private set; }
        public string CalibrationProcedureForStaticTest { get; private set; }
        public string CalibrationProcedureForDynamicTest { get; private set; }
        public bool DisableFixedAndOpenRemarks { get; private set; }
        public bool AllowCertificateForAWITypeCatchweigher { get; private set; }
        public bool AllowCertificateForAWITypeCheckweigher { get; private set; }
        /// <summary>
        /// Non-nullable, unlike the other numeric properties, and read with 1 as the last argument
        /// before the cast to decimal.
        /// </summary>
        public decimal KdFactor { get; private set; }
        public string MIDWorkInstruction { get; private set; }

        /// <summary>
        /// Each call creates and fills a new object, and nothing is cached. The conversions to
        /// decimal run here, so a NaN, infinite or out-of-range floating-point value would throw
        /// OverflowException inside Initialize rather than later in a calculation.
        /// </summary>
        public static AwiccProjectSettings Initialize()
        {
            // The initializer runs the reads from top to bottom after the implicit constructor.
            // Each assignment stands alone, so their order carries no dependency, and the private
            // setters are reachable here because this is inside the class.
            var s = new AwiccProjectSettings
                        {
                            IncludeResolutionZeroLoadUncertainty =
                                SettingsCollector.Instance.GetBoolNorreRoSetting(AwiccViewName, IncludeResolutionZeroLoadUncertaintySetting, false),
                            AllowedCelsiusTemperatureDeviation =
                                (decimal?) SettingsCollector.Instance.GetDoubleNorreRoSetting(AwiccViewName, AllowedCelsiusTemperatureDeviationSetting),
                            AllowedFahrenheitTemperatureDeviation =
                                (decimal?)
                                SettingsCollector.Instance.GetDoubleNorreRoSetting(AwiccViewName,
                                                                                       AllowedFahrenheitTemperatureDeviationSetting),
                            WorkInstructionNumberCheckweighersNonAccredited =
                                SettingsCollector.Instance.GetStringNorreRoSetting(AwiccViewName, WorkInstructionNumberCheckweighersNonAccreditedSetting),
                            WorkInstructionNumberCatchweighersNonAccredited =
                                SettingsCollector.Instance.GetStringNorreRoSetting(AwiccViewName, WorkInstructionNumberCatchweighersNonAccreditedSetting),
                            FormNumberCheckweighersNonAccredited =
                                SettingsCollector.Instance.GetStringNorreRoSetting(AwiccViewName, FormNumberCheckweighersNonAccreditedSetting),
                            FormNumberCatchweighersNonAccredited =
                                SettingsCollector.Instance.GetStringNorreRoSetting(AwiccViewName, FormNumberCatchweighersNonAccreditedSetting),
                            TemperatureDifferenceInKelvin =
                                (decimal?) SettingsCollector.Instance.GetDoubleNorreRoSetting(AwiccViewName, TemperatureDifferenceInKelvinSetting),
                            CalibrationProcedureForStaticTest =
                                SettingsCollector.Instance.GetStringNorreRoSetting(AwiccViewName, CalibrationProcedureForStaticTestSetting),
                            CalibrationProcedureForDynamicTest =
                                SettingsCollector.Instance.GetStringNorreRoSetting(AwiccViewName, CalibrationProcedureForDynamicTestSetting),
                            DisableFixedAndOpenRemarks =
                                SettingsCollector.Instance.GetBoolNorreRoSetting(AwiccViewName, DisableFixedAndOpenRemarksSetting, false),
                            AllowCertificateForAWITypeCatchweigher =
                                SettingsCollector.Instance.GetBoolNorreRoSetting(AwiccViewName, AllowCertificateForAWITypeCatchweigherSetting, false),
                            AllowCertificateForAWITypeCheckweigher =
                                SettingsCollector.Instance.GetBoolNorreRoSetting(AwiccViewName, AllowCertificateForAWITypeCheckweigherSetting, false),
                            KdFactor =
                                (decimal)SettingsCollector.Instance.GetDoubleNorreRoSetting(AwiccViewName, KdFactorSetting, 1),
                            MIDWorkInstruction =
                                SettingsCollector.Instance.GetStringNorreRoSetting(AwiccViewName, MIDWorkInstructions)
                        };
            // Returned as read, with no validation: empty strings, missing procedure texts or zero
            // deviations pass straight through to callers.
            return s;
        }
    }
}
