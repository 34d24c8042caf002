/*
 * Supplies the English display text for the repeatability screen: headings, field labels, a hint
 * and validation messages. Init assigns each string through a property setter, and every
 * property's getter and setter forward to Get() and Set() inherited from Translation, so this
 * class holds no fields of its own. To add a string, add a property in the same shape and assign
 * it in Init; each of the 36 properties here is assigned exactly once.
 */
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.Repeatability
{
    /// <summary>
    /// The class derives from Translation and carries two strings in this attribute; neither string
    /// is read anywhere inside the class.
    /// </summary>
    [Translation("Ep",
        "Repeatability")]
    public class RepeatabilityTranslations : Translation
    {
        /// <summary>
        /// Init is an override of a base method and only runs setters, one per property. The order
        /// of assignments does not matter because no assignment reads another property.
        /// </summary>
        protected override void Init()
        {
            Header = "Repeatability";
            // The As Found and As Left titles are a pair of labels for the two states of the test.
            AsFoundTitle = "As Found";
            AsLeftTitle = "As Left";
            TestSetup = "Test Setup";
            TestTitle = "Test title";
            TestLoad = "Test load";
            CMV = "CMV";
            Tare = "Tare";
            SmallestNetWeight = "Smallest net weight";
            TareVesselID = "Tare Vessel ID";
            VesselDescription = "Vessel Description";
            TestExecution = "Test Execution";
            StandardDeviation = "Standard Deviation";
            MeanValue = "Mean Value";
            Assessment = "Assessment";
            Requirement = "Requirement";
            Result = "Result";
            TestResult = "Test Result";
            MinimumWeight = "Minimum Weight (s)";
            // This message only describes the 0.41*d substitution in words; nothing in this class
            // computes it. If the rule changes elsewhere, this text must be edited by hand to stay
            // accurate.
            FortyOneDApplied = "The calculated standard deviation value is below the rounding error of the balance.  The 0.41*d rule is used for the assessment of this repeatability test and the calculation of the minimum weight.";
            // The 50-, 25- and 50-character limits in these three messages exist only as text
            // here. This class enforces none of them, so a changed limit must be matched in the
            // wording.
            TestTitleToLong = "Maximum of 50 alphanumeric characters allowed.";
            TareVesselIDToLong = "Maximum of 25 alphanumeric characters allowed.";
            // Taken together, the tare-vessel messages describe a chain. Vessel Description needs
            // a Tare Vessel ID, the ID needs a tare above zero, and both become required once a
            // tare value is used.
            TareVesselIDRequiresTare = "Tare Vessel ID requires tare value to be greater than zero";
            TareVesselIDRequired = "Tare Vessel ID is required when tare value is used";
            // This is an informational message rather than an error: it says the tare is left out
            // of the repeatability assessment.
            TareValueIsNotUsedForCalculations = "The tare value is not used in the calculation to determine the assessment of the repeatability test";
            VesselDescriptionToLong = "Maximum of 50 alphanumeric characters allowed.";
            VesselDescriptionRequiresVesselId = "Vessel Description requires Tare Vessel ID to be set";
            VesselDescriptionRequired = "Vessel Description is required when tare value is used";
            VesselDescriptionRequiresTare = "Vessel Description requires tare value to be greater than zero";
            // These three messages cover the smallest net weight when it is missing, zero or
            // below, and above the device's maximum capacity.
            SmallestNetWeightIsRequired = "Smallest net weight is required";
            SmallestNetWeightMustBeGreaterThanZero = "Smallest net weight must be greater than zero";
            SmallestNetWeightExceedsMaxCapacity = "Smallest net weight exceeds the maximum capacity of the device.";
            // Unlike the smallest-net-weight message, this wording refers to test load and tare
            // load combined measured against maximum capacity.
            TestLoadExceedsMaxCapacity = "The combination of the test load value and tare load value exceed the maximum capacity of the device.";
            AllIndicationsMustBeConfirmed = "All Indications must be confirmed.";
            // This is the only hint-style string; every other entry is a label, a title or a
            // message.
            TestLoadHint = "This is the actual test load which is used to carry out the repeatability test.";
            TestLoadValueOutOfRange = "Test load value is out of range";
        }

        /// <summary>
        /// Every property below repeats this shape: Get() receives no argument and Set() receives
        /// only the value. Nothing in this class links a property to its text except its assignment
        /// in Init.
        /// </summary>
        public string TestLoadValueOutOfRange
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestLoadExceedsMaxCapacity
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Header
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string AsFoundTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string AsLeftTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestSetup
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestResult
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestLoad
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CMV
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Tare
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string SmallestNetWeight
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TareVesselID
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string VesselDescription
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestExecution
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string StandardDeviation
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string MeanValue
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Assessment
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Requirement
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Result
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string MinimumWeight
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// The getter returns the 0.41*d explanation set in Init.
        /// </summary>
        public string FortyOneDApplied
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// The getters for the three length messages return texts assigned in Init. Two of those
        /// texts are identical, but they stay separate properties, so either can be reworded alone.
        /// </summary>
        public string TestTitleToLong
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TareVesselIDToLong
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string VesselDescriptionToLong
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string VesselDescriptionRequiresVesselId
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string VesselDescriptionRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TareVesselIDRequiresTare
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TareVesselIDRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Pairs with the tare validation messages but is worded as a notice, not as a failed
        /// requirement.
        /// </summary>
        public string TareValueIsNotUsedForCalculations
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string VesselDescriptionRequiresTare
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string SmallestNetWeightIsRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string SmallestNetWeightMustBeGreaterThanZero
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string SmallestNetWeightExceedsMaxCapacity
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// The text says every indication must be confirmed before the test can proceed; only the
        /// wording lives here.
        /// </summary>
        public string AllIndicationsMustBeConfirmed
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// This property backs the Test Load field hint assigned last but one in Init.
        /// </summary>
        public string TestLoadHint
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
