/*
 * Supplies the display strings for the test selection screen. Init gives each property an English
 * default through its setter, and each property reads and writes its text through the base class's
 * Get and Set. The texts are therefore held by the Translation base, not in fields of this class.
 */
using PRIRONOR.Translations;

namespace NorreRo.TCC.Screens.TestInformation
{
    /// <summary>
    /// The attribute tags this class with the two keys "TCC" and "TestInformationScreen".
    /// </summary>
    [Translation("TCC", "TestInformationScreen")]
    public class TestInformationScreenTranslations : Translation
    {
        /// <summary>
        /// Header and Title start with the same text, "Test Selection". Of the two stroke length
        /// entries, only the 40 mm one is marked optional in its text.
        /// </summary>
        protected override void Init()
        {
            Header = "Test Selection";
            Title = "Test Selection";
            BuretteDrives = "Burette Drives";
            DSenses = "Sensors";
            SkipAsFound = "Skip as Found";
            StrokeLength40 = "Additional burette stroke length test for 40 mm (optional)";
            StrokeLength65 = "Burette stroke length test for 65 mm";
            DigitalPolarizedSensorCalibration = "Digital Polarized Sensor Calibration - UPol";
            CoulometerBoard = "Coulometer Board";
            GeneratorInterfaceCalibration = "Generator Interface Calibration";
        }

        public string Header
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Title
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string BuretteDrives
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// The DSenses entry defaults to the text "Sensors".
        /// </summary>
        public string DSenses
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string SkipAsFound
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string StrokeLength40
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string StrokeLength65
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string DigitalPolarizedSensorCalibration
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CoulometerBoard
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string GeneratorInterfaceCalibration
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
