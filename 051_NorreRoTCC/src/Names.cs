/*
 * Constant keys for screens, screen parts, headers, navigations and workflows. Several of them
 * match the literal names used in container registrations: CUSTOMER, PROGRESS-SCREEN, the three
 * calibration screens, the two coulometer board parts, and the SYSTEM and DEVICE-TEST workflows.
 * Name-based lookup works only while these strings and the registration literals stay identical.
 */
namespace NorreRo.TCC
{
    /// <summary>
    /// Internal, so only this assembly can read these constants.
    /// </summary>
    internal static class Names
    {
        public static class Screens
        {
            /// <summary>
            /// Equals the name passed to InstallCustomerScreenNamed in ScreensInstaller.
            /// </summary>
            public const string Customer = "CUSTOMER";
            public const string WeightSetSelection = "WEIGHTSET-SELECTION";
            public const string Device = "DEVICE";
            public const string ProgressScreen = "PROGRESS-SCREEN";
            public const string ProgressSummaryScreen = "PROGRESS-SUMMARY";
            public const string FinalScreen = "FINAL-SCREEN";
            public const string SystemInformation = "SYSTEM-INFORMATION";

            public static class BasicElements
            {
                public const string TestExecution = "BASIC-TEST-EXECUTION";
                public const string TestResults = "BASIC-TEST-RESULTS";
                public const string TestSetup = "BASIC-TEST-SETUP";
            }

            public static class Calibrations
            {
                public const string DSens = "DSENS-CALIBRATION-SCREEN";
                public const string BuretteDrive = "BURETTE-DRIVE-CALIBRATION-SCREEN";
                public const string CoulometerBoard = "COULOMETER-BOARD-CALIBRATION-SCREEN";
            }


            public static class CoulometerBoardCalibrationElemensts
            {
                /// <summary>
                /// These equal the names under which InstallCoulometerBoardCalibrationScreen
                /// registers MeasuredViewModel and CalculatedViewModel.
                /// </summary>
                public const string Measured = "COULOMETER-BOARD-CALIBRATION-SCREEN-MEASURED";
                public const string Calculated = "COULOMETER-BOARD-CALIBRATION-SCREEN-CALCULATED";
            }

            public static class Headers
            {
                public const string DefaultCertificateHeader = "DEFAULT-CERTIFICATE-HEADER";
                public const string DeviceInfoHeader = "DEVICE-INFO-HEADER";
                public const string FinalScreenHeader = "FINAL-SCREEN-HEADER";
            }

            public static class Navigations
            {
                public const string Summary = "SUMMARY-NAVIGATION";
                public const string CancellableTest = "CANCELLABLE-TEST-NAVIGATION";
            }
        }

        public static class Workflows
        {
            /// <summary>
            /// These are the keys under which TccModuleInstaller registers the workflows. SYSTEM
            /// has the default singleton lifestyle and DEVICE-TEST is transient.
            /// </summary>
            public const string System = "SYSTEM";
            public const string DeviceTest = "DEVICE-TEST";
        }

    }
}
