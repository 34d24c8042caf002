/*
 * Holds the English wording for the eccentricity test screens, covering section titles, column
 * labels, platform shape names and validation messages. Init assigns each text through the
 * matching property's setter. Every property's getter and setter pass straight through to the base
 * class's Get and Set, and no backing field is declared here. Adding a new string takes a property
 * in the same pattern plus an assignment in Init.
 */
using System.Linq;
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.Eccentricity
{
    /// <summary>
    /// The two string arguments are passed to the Translation attribute as given; their meaning is
    /// defined by that attribute.
    /// </summary>
    [Translation("EP","Eccentricity")]
    public class EccentricityTranslations:Translation
    {
        /// <summary>
        /// Each assignment below goes through a property setter into the base class's Set, so Init
        /// sets the text and the properties themselves store nothing.
        /// </summary>
        protected override void Init()
        {
            Header = "Eccentricity";
            TestSetup = "Test Setup";
            TestExecution = "Test Execution";
            TestResults = "Test Results";
            TestLoad = "Test load";
            // The 5% lower bound and the upper bound at the device's maximum capacity appear only
            // in this hint text; this class checks no value against them.
            TestLoadHint = "5% to max capacity of the device";
            CMV = "CMV";
            Position = "Position";
            Indication = "Indication";
            DeviationFromCenter = "Deviation from center";
            Tolerance = "Tolerance";
            MaximumDeviation = "Maximum Deviation";
            Result = "Result";
            Passed = "Passed";
            PlatformShape = "Platform shape";
            // The As Found and As Left titles label two sets of readings shown on the screen.
            AsFoundTitle = "As Found";
            AsLeftTitle = "As Left";
            UseTare = "Use Tare";
            // The four shape names are the choices offered under the Platform shape label.
            Rectangular = "Rectangular";
            Round = "Round";
            Long = "Long";
            Triangular = "Triangular";
            FrontOfThePlatform = "Front of the platform";
            // The texts from here to the end of Init are validation messages; the class only
            // supplies their wording and raises none of them itself.
            AllIndicationsMustBeConfirmed = "All Indications must be confirmed.";
            // This message concerns the sum of the test load and the tare load, not the test load
            // alone.
            TestLoadExceedsMaxCapacity = "The combination of the test load value and tare load value exceed the maximum capacity of the device.";
            FrontOfThePlatformRequired = "Front of the platform is required.";
            PlatformShapeRequired = "Platform shape is required.";
            IndicationValueOutOfRange = "Eccentricity's indication value is out of range";
            TestLoadValueOutOfRange = "Test load value is out of range";
        }

        /// <summary>
        /// Each property from here on has the same shape: the getter returns the base class's Get()
        /// and the setter hands value to Set(). The properties therefore differ only in name, and
        /// none has a default value apart from the one Init assigns.
        /// </summary>
        public string TestLoadValueOutOfRange
        {
            get => Get();
            set => Set(value);
        }

        public string TestLoadExceedsMaxCapacity
        {
            get => Get();
            set => Set(value);
        }

        public string Header
        {
            get => Get();
            set => Set(value);
        }

        public string AsFoundTitle
        {
            get => Get();
            set => Set(value);
        }

        public string AsLeftTitle
        {
            get => Get();
            set => Set(value);
        }

        public string TestLoad
        {
            get => Get();
            set => Set(value);
        }

        public string CMV
        {
            get => Get();
            set => Set(value);
        }

        public string Position
        {
            get => Get();
            set => Set(value);
        }

        public string Indication
        {
            get => Get();
            set => Set(value);
        }

        public string DeviationFromCenter
        {
            get => Get();
            set => Set(value);
        }

        public string Tolerance
        {
            get => Get();
            set => Set(value);
        }

        public string MaximumDeviation
        {
            get => Get();
            set => Set(value);
        }

        public string Result
        {
            get => Get();
            set => Set(value);
        }

        public string Passed
        {
            get => Get();
            set => Set(value);
        }

        public string PlatformShape
        {
            get => Get();
            set => Set(value);
        }

       
        public string PlatformShapeRequired
        {
            get => Get();
            set => Set(value);
        }

        public string TestExecution
        {
            get => Get();
            set => Set(value);
        }

        public string TestSetup
        {
            get => Get();
            set => Set(value);
        }

        public string TestResults
        {
            get => Get();
            set => Set(value);
        }

        public string UseTare
        {
            get => Get();
            set => Set(value);
        }

        public string Rectangular
        {
            get => Get();
            set => Set(value);
        }

        public string Round
        {
            get => Get();
            set => Set(value);
        }

        public string Long
        {
            get => Get();
            set => Set(value);
        }

        public string Triangular
        {
            get => Get();
            set => Set(value);
        }

        public string FrontOfThePlatform
        {
            get => Get();
            set => Set(value);
        }

        public string FrontOfThePlatformRequired
        {
            get => Get();
            set => Set(value);
        }

        public string TestLoadHint
        {
            get => Get();
            set => Set(value);
        }

        public string IndicationValueOutOfRange
        {
            get => Get();
            set => Set(value);
        }

        public string AllIndicationsMustBeConfirmed
        {
            get => Get();
            set => Set(value);
        }

    }
}
