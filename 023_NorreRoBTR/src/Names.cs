/*
 * String constants used as Windsor component names, so installers and resolvers agree on the same
 * keys for screens, screen elements, headers, navigation footers and workflows.
 */
namespace NorreRo.BTR
{
    /// <summary>
    /// Internal, so these keys are visible only inside this assembly.
    /// </summary>
    internal static class Names
    {
        public static class Screen
        {
            public const string Customer = "CUSTOMER";
            public const string WeightSetSelection = "WEIGHTSET-SELECTION";
            public const string Device = "DEVICE";
            public const string BasicTestScreen = "BASIC-TEST-REPORT";
            public const string ProgressSummaryScreen = "PROGRESS-SUMMARY";
            public const string FinalScreen = "FINAL-SCREEN";

            /// <summary>
            /// Names for the elements registered for the basic test screen.
            /// </summary>
            public static class BasicElements
            {
                public const string TestExecution = "BASIC-TEST-EXECUTION";
                public const string TestResults = "BASIC-TEST-RESULTS";
                public const string TestSetup = "BASIC-TEST-SETUP";
            }

            public static class Headers
            {
                public const string DeviceInfoHeader = "DEVICE-INFO-HEADER";
                public const string FinalScreenHeader = "FINAL-SCREEN-HEADER";
            }

            /// <summary>
            /// Names for the navigation footer models.
            /// </summary>
            public static class Navigations
            {
                public const string Summary = "SUMMARY-NAVIGATION";
                public const string CancellableTest = "CANCELLABLE-TEST-NAVIGATION";
            }
        }

        public static class Workflows
        {
            /// <summary>
            /// Name of the main BTR workflow, which is also the workflow name given to the start
            /// and resume screens.
            /// </summary>
            public const string Root = "BTR";
            public const string BasicTest = "BASIC-TEST";
        }
    }
}
