/*
 * Holds the user-facing texts of the method-selection step: section headers, service and tolerance
 * choices, test-method prompts and their answer labels, short test names, lane and conveyor
 * labels, and tolerance messages. Each property reads and writes its text through the base
 * Translation's Get and Set. Init assigns English strings to the properties. Two of those strings
 * are format patterns that need a number substituted before display.
 */
namespace NorreRo.AWICC.Screens.MethodSelection
{
    using PRIRONOR.Translations;

    /// <summary>
    /// The key "MethodSelection" is the prefix of the certificate-remarks keys in the same "Awicc"
    /// group.
    /// </summary>
    [Translation("Awicc", "MethodSelection")]
    public class MethodSelectionTranslations: Translation
    {
        /// <summary>
        /// Option labels. The texts set in Init show which ones are services to perform
        /// (calibrations, maintenance, verification, certification) and which are tolerances to
        /// apply (standard, none, OIML, NIST, custom).
        /// </summary>
        public string TestConditionsHeader { get => this.Get(); set => this.Set(value); }
        public string SensitivityAdjustment { get => this.Get(); set => this.Set(value); }
        public string BuiltInWeight { get => this.Get(); set => this.Set(value); }
        public string ExternalWeight { get => this.Get(); set => this.Set(value); }
        public string CustomTolerances { get => this.Get(); set => this.Set(value); }
        public string NistMaintenance { get => this.Get(); set => this.Set(value); }
        public string NistAcceptance { get => this.Get(); set => this.Set(value); }
        public string OimlInService { get => this.Get(); set => this.Set(value); }
        public string OimlInitial { get => this.Get(); set => this.Set(value); }
        public string StandardToleranceNone { get => this.Get(); set => this.Set(value); }
        public string StandardTolerances { get => this.Get(); set => this.Set(value); }
        public string LegalCertification { get => this.Get(); set => this.Set(value); }
        public string LegalVerification { get => this.Get(); set => this.Set(value); }
        public string PreventiveMaintenance { get => this.Get(); set => this.Set(value); }
        public string PerformanceVerification { get => this.Get(); set => this.Set(value); }
        public string StaticCalibration { get => this.Get(); set => this.Set(value); }
        public string DynamicCalibration { get => this.Get(); set => this.Set(value); }

        public string TolerancesToApplyHeader { get => this.Get(); set => this.Set(value); }
        public string ServicesToPerformHeader { get => this.Get(); set => this.Set(value); }

        public string IncludeUncInUse { get => this.Get(); set => this.Set(value); }
        public string AsLeft { get => this.Get(); set => this.Set(value); }
        public string AsFound { get => this.Get(); set => this.Set(value); }

        public string Title { get => this.Get(); set => this.Set(value); }

        /// <summary>
        /// Prompts, followed by their answer labels. Manual and Lars answer IndicationCollectMethod
        /// as its text asks, and No and Yes fit the yes/no control-instrument question.
        /// </summary>
        public string TestMethodHeader { get => this.Get(); set => this.Set(value); }
        public string IndicationCollectMethod { get => this.Get(); set => this.Set(value); }
        public string NonAWIControlInstrument { get => this.Get(); set => this.Set(value); }
        public string LaneTestLoad { get => this.Get(); set => this.Set(value); }
        public string ConveyorTestLoad { get => this.Get(); set => this.Set(value); }

        public string Manual { get => this.Get(); set => this.Set(value); }
        public string Lars { get => this.Get(); set => this.Set(value); }
        public string LMDC { get => this.Get(); set => this.Set(value); }
        public string USB { get => this.Get(); set => this.Set(value); }
        public string No { get => this.Get(); set => this.Set(value); }
        public string Yes { get => this.Get(); set => this.Set(value); }

        public string Length { get => this.Get(); set => this.Set(value); }
        public string WeighModule { get => this.Get(); set => this.Set(value); }

        public string StaticRep { get => this.Get(); set => this.Set(value); }
        public string StaticEcc { get => this.Get(); set => this.Set(value); }
        public string StaticEOI { get => this.Get(); set => this.Set(value); }
        public string DynamicRep { get => this.Get(); set => this.Set(value); }
        public string DynamicEcc { get => this.Get(); set => this.Set(value); }
        public string DynamicRpr { get => this.Get(); set => this.Set(value); }

        /// <summary>
        /// LaneConfigurationTitle and ConveyorConfigurationTitle are format patterns rather than
        /// finished text. Conveyor is a plain label.
        /// </summary>
        public string LaneConfigurationTitle { get => this.Get(); set => this.Set(value); }
        public string ConveyorConfigurationTitle { get => this.Get(); set => this.Set(value); }
        public string Conveyor { get => this.Get(); set => this.Set(value); }

        public string MID { get => this.Get(); set => this.Set(value); }

        /// <summary>
        /// Messages for the tolerance section, explained at their assignments below.
        /// </summary>
        public string NullEValueInfo { get => this.Get(); set => this.Set(value); }
        public string StandardToleranceInvalid { get => this.Get(); set => this.Set(value); }
        public string CustomToleranceInvalid { get => this.Get(); set => this.Set(value); }

        /// <summary>
        /// The assignments are grouped by screen section, not by declaration order. There are no
        /// fields here, so each text is held through the property's setter in the base Translation.
        /// </summary>
        protected override void Init()
        {
            Title = "Method Selection";
            AsFound = "As Found";
            AsLeft = "As Left";
            IncludeUncInUse = "Include Uncertainty In Use";
            ServicesToPerformHeader = " Services to perform";
            TolerancesToApplyHeader = "Tolerances to apply";

            DynamicCalibration = "Dynamic calibration";
            StaticCalibration = "Static calibration";
            PerformanceVerification = "Performance Verification";
            PreventiveMaintenance = "Preventive Maintenance";
            LegalVerification = "Legal Verification";
            LegalCertification = "Legal Certification";
            StandardTolerances = "Standard Tolerances";
            StandardToleranceNone = "None";
            OimlInitial = "OIML - Initial";
            OimlInService = "OIML - In Service";
            NistAcceptance = "NIST Acceptance";
            NistMaintenance = "NIST Maintenance";
            CustomTolerances = "Custom Tolerance";

            // Test-method prompts. The lane and conveyor prompts end with a colon because a chosen
            // value follows them.
            TestMethodHeader = "Test Methods";
            IndicationCollectMethod = "Collect indications manually or via Lars?";
            NonAWIControlInstrument = "Use non-AWI Control Instrument?";
            LaneTestLoad = "Lane for Test Load Calibration:";
            ConveyorTestLoad = "Conveyor for Test Load Calibration:";

            Manual = "Manual";
            Lars = "Lars";
            No = "No";
            Yes = "Yes";
            USB = "USB Drive";
            LMDC = "LMDC";

            Length = "Length";
            WeighModule = "Weigh Module";

            // Each short test name combines a static or dynamic prefix with a three-letter code,
            // kept as it stands.
            StaticRep = "Static REP";
            StaticEcc = "Static ECC";
            StaticEOI = "Static EOI";
            DynamicRep = "Dynamic REP";
            DynamicEcc = "Dynamic ECC";
            DynamicRpr = "Dynamic RPR";

            // Both are composite-format patterns. With 3 substituted, LaneConfigurationTitle gives
            // "Lane #3" and ConveyorConfigurationTitle gives "# 3".
            LaneConfigurationTitle = "Lane #{0}";
            ConveyorConfigurationTitle = "# {0}";
            Conveyor = "Conveyor";

            MID = "MID 2";

            // Explains why tolerance assessments based on 'e' are turned off when the device has
            // no configured 'e' value.
            NullEValueInfo = "Tolerance assessments which are based on the device verification increment 'e' are disabled because this device has no configured 'e' value.";
            // StandardToleranceInvalid and CustomToleranceInvalid carry identical text, so the
            // user sees the same prompt whichever of the two checks fails.
            StandardToleranceInvalid = "Select a standard tolerance or custom tolerances.";
            CustomToleranceInvalid = "Select a standard tolerance or custom tolerances.";
        }
    }
}
