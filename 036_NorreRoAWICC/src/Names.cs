/*
 * Holds string identifiers grouped in nested static classes: automation workflow ids, navigation
 * model ids, screen ids with nested classes of element ids, and workflow ids. Every member is a
 * const, so the compiler copies its value into each referencing assembly at build time, and a
 * changed value reaches another assembly only after that assembly is rebuilt. Values are uppercase
 * words joined by hyphens. No two constants share a value, even where member names such as
 * TestSetup repeat across groups. Many element ids are their screen's id plus a suffix.
 */
namespace NorreRo.AWICC
{
    public static class Names
    {
        /// <summary>
        /// Both ids start with AUTOMATION- and end with -WORKFLOW, and they differ from every value
        /// in Workflows, including Root.
        /// </summary>
        public static class Automation
        {
            public const string RootWorkflow = "AUTOMATION-AWICC-WORKFLOW";
            public const string StaticWorkflow = "AUTOMATION-STATIC-WORKFLOW";
        }

        /// <summary>
        /// Every id ends in -NAVIGATION. The two finish variants put FINISH- in front of Test and
        /// CancellableTest, e.g. TEST-NAVIGATION becomes FINISH-TEST-NAVIGATION.
        /// </summary>
        public static class NavigationModels
        {
            public const string Test = "TEST-NAVIGATION";
            public const string FinishTest = "FINISH-TEST-NAVIGATION";
            public const string CancellableTest = "CANCELLABLE-TEST-NAVIGATION";
            public const string FinishCancellableTest = "FINISH-CANCELLABLE-TEST-NAVIGATION";
            public const string TestsConditions = "TESTS-CONDITIONS-NAVIGATION";
            public const string MethodSelection = "METHOD-SELECTION-NAVIGATION";
            public const string NAWIPreTest = "NAWI-PRETEST-NAVIGATION";
        }

        /// <summary>
        /// Most screen ids are the member name in uppercase with hyphens. PackageCalibration and
        /// Conditions add -SCREEN, while StageSwitchScreen and EmptyScreen drop the Screen part of
        /// their names, so a value cannot always be derived from its member name.
        /// </summary>
        public static class Screens
        {
            public const string InitialValidation = "INITIAL-VALIDATION";
            public const string Customer = "CUSTOMER";
            public const string MethodSelection = "METHOD-SELECTION";
            public const string WeightSetSelection = "WEIGHTSET-SELECTION";
            public const string WeighingInstrument = "WEIGHING-INSTRUMENT";
            public const string DynamicTestLoadDefinition = "DYNAMIC-TEST-LOAD-DEFINITION";
            public const string NAWIControlInstrumentPreTest = "NAWI-CONTROL-INSTRUMENT-PRE-TEST";
            public const string NAWIControlInstrumentTestSetup = "NAWI-CONTROL-INSTRUMENT-TEST-SETUP";
            public const string PackageCalibration = "PACKAGE-CALIBRATION-SCREEN";
            public const string Conditions = "CONDITIONS-SCREEN";
            public const string Progress = "PROGRESS";
            public const string StaticRepeatability = "STATIC-REPATABILITY";
            public const string StaticEccentricity = "STATIC-ECCENTRICITY";
            public const string ExternalStaticScale = "EXTERNAL-STATIC-SCALE";
            public const string ElectricalComponents = "ELECTRICAL-COMPONENTS";
            public const string StaticErrorOfIndication = "STATIC-ERROR-OF-INDICATIONS";
            public const string DynamicRepeatability = "DYNAMIC-REPEATABILITY";
            public const string DynamicEccentricity = "DYNAMIC-ECCENTRICITY";
            public const string DynamicReproducibility = "DYNAMIC-REPRODUCIBILITY";
            public const string PreventativeMaintenance = "PREVENTATIVE-MAINTENANCE";
            public const string PerformanceVerification = "PERFORMANCE-VERIFICATION";
            public const string CorrectionFactor = "CORRECTION-FACTOR";
            public const string FinalScreen = "FINAL-SCREEN";
            public const string StageSwitchScreen = "STAGE-SWITCH";
            public const string MID = "MID";
            public const string AdditionalEquipment = "ADDITIONAL-EQUIPMENT";

            public const string EmptyScreen = "EMPTY";

            /// <summary>
            /// These ids begin with CONDITIONS-, not with the screen's full id CONDITIONS-SCREEN.
            /// PhotoEyeItem is PhotoEye's value plus -ITEM.
            /// </summary>
            public static class ConditionsElements
            {
                public const string Temperature = "CONDITIONS-TEMPERATURE";
                public const string SensitivityAdjusting = "CONDITIONS-SENSITIVITY-ADJUSTING";
                public const string PhotoEye = "CONDITIONS-PHOTOEYE";
                public const string PhotoEyeItem = "CONDITIONS-PHOTOEYE-ITEM";
            }

            /// <summary>
            /// Both device element ids share the DEVICE- prefix.
            /// </summary>
            public static class DeviceElements
            {
                public const string Procedure = "DEVICE-PROCEDURE";
                public const string ConveyorSelection = "DEVICE-CONVEYOR-SELECTION";
            }

            /// <summary>
            /// Each value is the DynamicEccentricity screen id plus -TEST-SETUP, -TEST-EXECUTION or
            /// -TEST-RESULTS, e.g. DYNAMIC-ECCENTRICITY-TEST-SETUP. The repeatability and
            /// reproducibility groups below follow the same pattern with their own screen ids.
            /// </summary>
            public static class DynamicEccentricityElements
            {
                public const string TestSetup = "DYNAMIC-ECCENTRICITY-TEST-SETUP";
                public const string TestExecution = "DYNAMIC-ECCENTRICITY-TEST-EXECUTION";
                public const string TestResults = "DYNAMIC-ECCENTRICITY-TEST-RESULTS";
            }

            public static class DynamicRepeatabilityElements
            {
                public const string TestSetup = "DYNAMIC-REPEATABILITY-TEST-SETUP";
                public const string TestExecution = "DYNAMIC-REPEATABILITY-TEST-EXECUTION";
                public const string TestResults = "DYNAMIC-REPEATABILITY-TEST-RESULTS";
            }

            public static class DynamicReproducibilityElements
            {
                public const string TestSetup = "DYNAMIC-REPRODUCIBILITY-TEST-SETUP";
                public const string TestExecution = "DYNAMIC-REPRODUCIBILITY-TEST-EXECUTION";
                public const string TestResults = "DYNAMIC-REPRODUCIBILITY-TEST-RESULTS";
            }

            /// <summary>
            /// Its one value starts with DYNAMIC-TEST-LOAD rather than the full screen id. It
            /// differs from MethodSelectionElements.CertificateRemarks despite the shared member
            /// name.
            /// </summary>
            public static class DynamicTestLoadDefinitionElements
            {
                public const string CertificateRemarks = "DYNAMIC-TEST-LOAD-CERTIFICATE-REMARKS";
            }

            /// <summary>
            /// Each value is ELECTRICAL-COMPONENTS- plus the member name in uppercase with no inner
            /// hyphen, e.g. SystemControlType gives ELECTRICAL-COMPONENTS-SYSTEMCONTROLTYPE.
            /// </summary>
            public static class ElectricalComponentsElements
            {
                public const string SystemControlType = "ELECTRICAL-COMPONENTS-SYSTEMCONTROLTYPE";
                public const string Ipc = "ELECTRICAL-COMPONENTS-IPC";
                public const string Loadcell = "ELECTRICAL-COMPONENTS-LOADCELL";
                public const string Motor = "ELECTRICAL-COMPONENTS-MOTOR";
                public const string Rtc = "ELECTRICAL-COMPONENTS-RTC";
                public const string Terminal = "ELECTRICAL-COMPONENTS-TERMINAL";
                public const string JunctionBox = "ELECTRICAL-COMPONENTS-JUNCTIONBOX";
            }

            /// <summary>
            /// The prefix is FINAL-, not the screen's full id FINAL-SCREEN.
            /// </summary>
            public static class FinalScreenElements
            {
                public const string OptionalRemarks = "FINAL-OPTIONAL-REMARKS";
                public const string PerformedDates = "FINAL-PERFORMED-DATES";
            }


            /// <summary>
            /// Each value is the MID screen id plus a suffix, e.g. MID-SOFTWARE.
            /// </summary>
            public static class MIDElements
            {
                public const string Conformity = "MID-CONFORMITY";
                public const string Software = "MID-SOFTWARE";
                public const string Tests = "MID-TESTS";
                public const string Verifications = "MID-VERIFICATIONS";
            }

            /// <summary>
            /// Values are METHOD-SELECTION plus a suffix, distinct from
            /// NavigationModels.MethodSelection, which ends in -NAVIGATION.
            /// </summary>
            public static class MethodSelectionElements
            {
                public const string ServicesToPerform = "METHOD-SELECTION-SERVICES-TO-PERFORM";
                public const string TolerancesToApply = "METHOD-SELECTION-TOLERANCES-TO-APPLY";
                public const string TestMethods = "METHOD-SELECTION-TEST-METHODS";
                public const string TestPlanMatrix = "METHOD-SELECTION-TEST-PLAN-MATRIX";
                public const string CertificateRemarks = "METHOD-SELECTION-CERTIFICATE-REMARKS";
            }

            /// <summary>
            /// Values are the NAWIControlInstrumentPreTest screen id plus -SETUP, -EXECUTION or
            /// -RESULTS. TestSetup here differs from the Screens.NAWIControlInstrumentTestSetup id
            /// only by PRE-, so the two are easy to swap.
            /// </summary>
            public static class NAWIControlInstrumentPreTestElements
            {
                public const string TestSetup = "NAWI-CONTROL-INSTRUMENT-PRE-TEST-SETUP";
                public const string TestExecution = "NAWI-CONTROL-INSTRUMENT-PRE-TEST-EXECUTION";
                public const string TestResults = "NAWI-CONTROL-INSTRUMENT-PRE-TEST-RESULTS";
            }

            /// <summary>
            /// These ids share the NAWI-CONTROL-INSTRUMENT- prefix but not the full id of the
            /// TestSetup screen.
            /// </summary>
            public static class NAWIControlInstrumentTestSetupElements
            {
                public const string DeviceSetup = "NAWI-CONTROL-INSTRUMENT-DEVICE-SETUP";
                public const string WeighingSetup = "NAWI-CONTROL-INSTRUMENT-WWIGHING-SETUP";
                public const string DisplayModeSetup = "NAWI-CONTROL-INSTRUMENT-DISPLAY-MODE-SETUP";
            }

            /// <summary>
            /// Its value uses PACKAGE-CALIBRATION- without the -SCREEN part of the screen id.
            /// </summary>
            public static class PackageCalibrationElements
            {
                public const string TestExecution = "PACKAGE-CALIBRATION-EXECUTION";
            }

            /// <summary>
            /// Each value is a screen id followed by -REPEATABILITY-QUERY or
            /// -REPEATABILITY-COMMAND. For example, ExternalStaticScale's EXTERNAL-STATIC-SCALE
            /// gives EXTERNAL-STATIC-SCALE-REPEATABILITY-QUERY, and the StaticRepeatability pair is
            /// built the same way from its own screen id.
            /// </summary>
            public static class Repeatability
            {
                public const string ExternalScaleQuery = "EXTERNAL-STATIC-SCALE-REPEATABILITY-QUERY";
                public const string ExternalScaleCommand = "EXTERNAL-STATIC-SCALE-REPEATABILITY-COMMAND";
                public const string StaticRepeatabilityQuery = "STATIC-REPATABILITY-REPEATABILITY-QUERY";
                public const string StaticRepeatabilityCommand = "STATIC-REPATABILITY-REPEATABILITY-COMMAND";
            }

            /// <summary>
            /// Values start with a bare REPEATABILITY- and carry no screen id. TestResult is
            /// singular here, as in StaticErrorOfIndicationElements, while the eccentricity groups
            /// use TestResults.
            /// </summary>
            public static class RepeatabilityElements
            {
                public const string TestSetup = "REPEATABILITY-TEST-SETUP";
                public const string TestResult = "REPEATABILITY-TEST-RESULT";
                public const string TestExecution = "REPEATABILITY-TEST-EXECUTION";
            }

            /// <summary>
            /// Values are the StaticEccentricity screen id plus -TEST-SETUP, -TEST-EXECUTION or
            /// -TEST-RESULTS.
            /// </summary>
            public static class StaticEccentricityElements
            {
                public const string TestSetup = "STATIC-ECCENTRICITY-TEST-SETUP";
                public const string TestExecution = "STATIC-ECCENTRICITY-TEST-EXECUTION";
                public const string TestResults = "STATIC-ECCENTRICITY-TEST-RESULTS";
            }

            /// <summary>
            /// Values are the StaticErrorOfIndication screen id plus a -TEST- suffix, with the
            /// singular TEST-RESULT.
            /// </summary>
            public static class StaticErrorOfIndicationElements
            {
                public const string TestSetup = "STATIC-ERROR-OF-INDICATIONS-TEST-SETUP";
                public const string TestResult = "STATIC-ERROR-OF-INDICATIONS-TEST-RESULT";
                public const string TestExecution = "STATIC-ERROR-OF-INDICATIONS-TEST-EXECUTION";
            }
        }

        /// <summary>
        /// Root is AWICC and InitialValidation is AWICC-VALIDATION; both differ from the Automation
        /// ids and from Screens.InitialValidation's INITIAL-VALIDATION.
        /// </summary>
        public static class Workflows
        {
            public const string InitialValidation = "AWICC-VALIDATION";
            public const string Root = "AWICC";
            public const string StaticTests = "STATIC-TESTS";
            public const string Calibration = "CALIBRATION";
            public const string DynamicTests = "DYNAMIC-TESTS";
        }
    }
}
