/*
 * Holds string constants naming the screens and workflows, so every caller uses the same key.
 */
namespace NorreRo.BurCalCert
{

    static class Names
    {
        /// <summary>
        /// These are const, so their values are compiled into each caller; changing one means
        /// rebuilding the code that uses it.
        /// </summary>
        public static class Screens
        {
            public const string Customer = "CUSTOMER";
            public const string Device = "DEVICE";
            public const string Import = "IMPORT";
            public const string TestEquipment = "TESTEQUIPMENT";
            public const string BuretteCalibration = "BURETTE-CALIBRATION";
            public const string Final = "FINAL";
        }

        public static class Workflows { 
            public const string Default = "DEFAULT-WORKFLOW";
            public const string System = "SYSTEM";
        }
    }
}
