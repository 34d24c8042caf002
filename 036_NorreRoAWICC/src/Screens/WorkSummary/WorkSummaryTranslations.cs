/*
 * Holds the translatable texts for the work summary screen. Each property reads and writes its
 * value through the base Get and Set, and Init assigns an English default to each property. The
 * attribute ties the class to the Awicc WorkSummary translation group. The converters create their
 * own instance to fetch labels such as As Found, Completed and External Scale.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.WorkSummary {
    [Translation("Awicc", "WorkSummary")]
    public class WorkSummaryTranslations : Translation {
        /// <summary>
        /// Every property declared below gets a default here, so a new property should be added in
        /// both places.
        /// </summary>
        protected override void Init() {
            Title = "Work Summary";
            // The as-found/as-left converter shows As Found for true and As Left for false.
            AsFound = "As Found";
            AsLeft = "As Left";
            Completed = "Completed";
            // Shared by both status converters: the dynamic one uses it for false and the static
            // one for Pending.
            NotCompleted = "Not Completed";
            // Used by the static status converter for the External status.
            ExternalScale = "External Scale";
            Lane = "Lane";
            StaticTest = "Static Test";
            DynamicTest = "Dynamic Test";
            SeeResults = "See results";
            ForConveyor = "For conveyor";
            PerformStaticTest = "Perform static test";
            PerformDynamicTest = "Perform dynamic test";
            TestingCompleted = "Testing completed";
            // The property name DynamicCalibrationRequired is kept as it stands, while its text
            // refers to test load dynamic calibration.
            DynamicCalibrationRequired = "Test load dynamic calibration required";
            DynamicTestLoadCalibration = "Dynamic Test Load Calibration";
        }

        public string DynamicTestLoadCalibration {
            get => Get();
            set => Set(value);
        }

        public string DynamicCalibrationRequired {
            get => Get();
            set => Set(value);
        }

        public string TestingCompleted {
            get => Get();
            set => Set(value);
        }

        public string PerformDynamicTest {
            get => Get();
            set => Set(value);
        }

        public string PerformStaticTest {
            get => Get();
            set => Set(value);
        }

        public string ForConveyor {
            get => Get();
            set => Set(value);
        }

        public string SeeResults {
            get => Get();
            set => Set(value);
        }

        public string DynamicTest {
            get => Get();
            set => Set(value);
        }

        public string StaticTest {
            get => Get();
            set => Set(value);
        }

        public string Lane {
            get => Get();
            set => Set(value);
        }

        public string ExternalScale {
            get => Get();
            set => Set(value);
        }

        public string NotCompleted {
            get => Get();
            set => Set(value);
        }


        public string Completed {
            get => Get();
            set => Set(value);
        }

        public string AsLeft {
            get => Get();
            set => Set(value);
        }

        public string AsFound {
            get => Get();
            set => Set(value);
        }

        public string Title {
            get => Get();
            set => Set(value);
        }
    }
}
