/*
 * String keys for navigation models, screens, parts of screens and workflows, grouped in nested
 * static classes so callers use named constants instead of literal strings. Because every member
 * is a const, its value is copied into each assembly that references it at build time, so changing
 * a value only takes effect in callers once they are rebuilt.
 */
namespace NorreRo.EP
{
    public static class Names
    {
        /// <summary>
        /// Keys for navigation models: the two summary keys are the as-found and as-left variants,
        /// next to a plain and a cancellable test navigation.
        /// </summary>
        public static class NavigationModels
        {
            public const string SummaryAsFound = "SUMMARY_AF";
            public const string SummaryAsLeft = "SUMMARY_AL";
            public const string Test = "TEST-NAVIGATION";
            public const string CancellableTest = "CANCELLABLE-TEST-NAVIGATION";
        }

        /// <summary>
        /// Keys for whole screens. The nested classes below hold keys for the setup, execution and
        /// result parts of the linearity, eccentricity and repeatability screens, and each of those
        /// keys starts with its screen's key.
        /// </summary>
        public static class Screen
        {
            public const string Customer = "CUSTOMER";
            public const string Device = "DEVICE";
            public const string DeviceDetails = "DEVICE-DETAILS";
            public const string MethodSelection = "METHOD-SELECTION";
            public const string WeightSetSelection = "WEIGHTSET-SELECTION";
            public const string WeighingInstrument = "WEIGHING-INSTRUMENT";
            public const string Linearity = "LINEARITY";
            public const string Repeatability = "REPEATABILITY";
            public const string ImportAcc = "IMPORT-ACC";
            public const string FinalScreen = "FINALSCREEN";
            public const string Eccentricity = "ECCENTRICITY";
            public const string ProgressSummary = "PROGRESS-SUMMARY";

            public static class EccentricityElements
            {
                public const string TestExecution = "ECCENTRICITY-TEST-EXECUTION";
                public const string TestResults = "ECCENTRICITY-TEST-RESULTS";
                public const string TestSetup = "ECCENTRICITY-TEST-SETUP";
            }

            public static class LinearityElements
            {
                public const string TestExecution = "LINEARITY-TEST-EXECUTION";
                public const string TestResults = "LINEARITY-TEST-RESULTS";
                public const string TestSetup = "LINEARITY-TEST-SETUP";
            }

            public static class RepeatabilityElements
            {
                public const string TestSetup = "REPEATABILITY-TEST-SETUP";
                public const string TestResult = "REPEATABILITY-TEST-RESULT";
                public const string TestExecution = "REPEATABILITY-TEST-EXECUTION";
            }            
        }

        /// <summary>
        /// Workflow keys: Root sits beside one key for each of the linearity, eccentricity and
        /// repeatability workflows.
        /// </summary>
        public static class Workflows
        {
            public const string Root = "EP";
            public const string Linearity = "LINEARITY-TEST";
            public const string Eccentricity = "ECCENTRICITY-TEST";
            public const string RepeatabilityTests = "REPEATABILITY-TESTS";
        }
    }
}
