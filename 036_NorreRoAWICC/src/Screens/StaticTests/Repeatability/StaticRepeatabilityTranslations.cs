/*
 * Holds the default English wording for the static repeatability test screens as string properties
 * on a Translation subclass. Each property reads and writes through the inherited Get and Set,
 * passing its own name through nameof as the key, so every entry is found by property name. The
 * overridden Init assigns a default text to every property declared here, going through those same
 * setters. Reading a property therefore gives the text Init stored under its name, or any later
 * value set under that key; before Init has run, the result depends on how Get treats a key that
 * was never set.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.StaticTests.Repeatability
{
    /// <summary>
    /// Tags the whole set of texts with two fixed strings. Each entry is still keyed by the plain
    /// property name, with no prefix added here.
    /// </summary>
    [TranslationAttribute("Awicc", "StaticRepeatability")]
    public class StaticRepeatabilityTranslations: Translation
    {
        /// <summary>
        /// Assigns defaults through the public setters rather than writing a store directly, so
        /// each line is a Set(value, name) call. Every key is distinct, so the order of the
        /// assignments has no effect on the result.
        /// </summary>
        protected override void Init()
        {
            // Trace: this assignment runs Set("Static Repeatability Test", "Title"), and the Title
            // getter later runs Get("Title"). Both sides must use the same key for the value to
            // round-trip.
            Title = "Static Repeatability Test";
            Header = "Repeatability";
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
            MPE = "MPE";
            Range = "Range";
            MeanValue = "Mean Value";
            Assessment = "Assessment";
            Requirement = "Requirement";
            Result = "Result";
            TestResult = "Test Result";
            MinimumWeight = "Minimum Weight (s)";
            // This text only informs the user that the 0.41*d rule was applied. No calculation or
            // comparison happens in this class.
            FortyOneDApplied = "The calculated standard deviation value is below the rounding error of the balance.  The 0.41*d rule is used for the assessment of this repeatability test and the calculation of the minimum weight.";
            // The character limits in these messages are plain text. Nothing in this class checks
            // a length, so changing a number here does not change any rule.
            TestTitleToLong = "Maximum of 50 alphanumeric characters allowed.";
            TareVesselIDToLong = "Maximum of 25 alphanumeric characters allowed.";
            // These four tare-related messages state dependencies between the tare value, the
            // vessel ID and the vessel description. The class only supplies the wording; the
            // conditions themselves are not tested here.
            TareVesselIDRequiresTare = "Tare Vessel ID requires tare value to be greater than zero";
            TareVesselIDRequired = "Tare Vessel ID is required when tare value is used";
            // This is an informational notice rather than an error, although it sits among the
            // validation messages.
            TareValueIsNotUsedForCalculations = "The tare value is not used in the calculation to determine the assessment of the repeatability test";
            VesselDescriptionToLong = "Maximum of 50 alphanumeric characters allowed.";
            VesselDescriptionRequiresVesselId = "Vessel Description requires Tare Vessel ID to be set";
            VesselDescriptionRequired = "Vessel Description is required when tare value is used";
            VesselDescriptionRequiresTare = "Vessel Description requires tare value to be greater than zero";
            SmallestNetWeightIsRequired = "Smallest net weight is required";
            SmallestNetWeightMustBeGreaterThanZero = "Smallest net weight must be greater than zero";
            SmallestNetWeightExceedsMaxCapacity = "Smallest net weight exceeds the maximum capacity of the device.";
            TestLoadExceedsMaxCapacity = "The combination of the test load value and tare load value exceed the maximum capacity of the device.";
            AllIndicationsMustBeConfirmed = "All Indications must be confirmed.";
            TestLoadHint = "This is the actual test load which is used to carry out the repeatability test.";
            // The short "n/a" is a separate key, so it can be translated apart from any longer
            // text.
            NA = "n/a";
            
            // This group holds labels for selection and calibration columns. Like every other
            // entry, each one is stored under its property name.
            SelectedLane = "Selected Lane Number";
            Conveyor = "Conveyor";
            TestingRangeNumber = "Testing Range Number";
            RangeMaxCapacity = "Range Max Capacity";
            DeviceIndication = "Device Indication";
            // The key is ErrorCalculation but the English text reads "Error from Load". Callers
            // use the key, so changing the displayed text does not require renaming anything.
            ErrorCalculation = "Error from Load";
            PassOrFail = "Pass/Fail";
            Calibration = "Calibration";
            Tolerance = "Tolerance";
            
            // The indication messages that follow embed percentages (105%, 5%) only as wording. No
            // threshold is computed in this class.
            IndicationMinimumValue = "Indication value is below allowed minimum";
            // This key carries the StaticRepeatability prefix while its neighbours do not. Because
            // keys come from nameof, the prefix is part of the stored key.
            StaticRepeatabilityIndicationMaximumValue = "Indication value must be less than or equal to 105% of max capacity";
            // The digit in the property name becomes part of the key exactly as written, so any
            // lookup by string must match "IndicationNotWithin5PercentTestLoadValue".
            IndicationNotWithin5PercentTestLoadValue = "Reading values should be within 5% of the test load value";
            IndicationDeviceMaxCapacityExceeded = "Indication value exceeds the device's max capacity";

            SendTestToAWI = "Send Test To AWI";
            LoadTestResults = "Load Test Results";

            // These three error texts share a prefix in their keys. Each is still an independent
            // entry with no shared value.
            LMDCFileCorruptedError = "Test results file is invalid, re-send the test to try again";
            LMDCErrorTitle = "LMDC Error";
            LMDCIndicationsError = "Invalid weighing indications exist, click 'Restart' to restart the test";

            // The string continues on the next line but is a single literal, so exactly one value
            // is assigned to this key.
            MultiRangeDeviceMessage =
                "A static repeatability test must be completed for each range of a Multiple Range device";
        }

        /// <summary>
        /// Each property follows the same pattern. The getter returns Get(name) and the setter
        /// calls Set(value, name), where name is the property's own identifier.
        /// </summary>
        public string Title
        {
            // nameof is resolved at compile time to the bare identifier "Title". Renaming the
            // property therefore silently changes its key, and stored or translated text under the
            // old name would no longer be found.
            get { return Get(nameof(Title)); }
            // The setter forwards the value unchanged. Any handling of null or empty input depends
            // entirely on the base class Set.
            set { Set(value, nameof(Title)); }
        }

        public string Header
        {
            get { return Get(nameof(Header)); }
            set { Set(value, nameof(Header)); }
        }

        public string AsFoundTitle
        {
            get { return Get(nameof(AsFoundTitle)); }
            set { Set(value, nameof(AsFoundTitle)); }
        }

        public string AsLeftTitle
        {
            get { return Get(nameof(AsLeftTitle)); }
            set { Set(value, nameof(AsLeftTitle)); }
        }

        public string TestSetup
        {
            get { return Get(nameof(TestSetup)); }
            set { Set(value, nameof(TestSetup)); }
        }

        public string TestTitle
        {
            get { return Get(nameof(TestTitle)); }
            set { Set(value, nameof(TestTitle)); }
        }  

        /// <summary>
        /// Property order here differs from assignment order in Init. Neither order affects
        /// behaviour, because every access goes through a distinct key.
        /// </summary>
        public string TestResult
        {
            get { return Get(nameof(TestResult)); }
            set { Set(value, nameof(TestResult)); }
        }

        public string TestLoad
        {
            get { return Get(nameof(TestLoad)); }
            set { Set(value, nameof(TestLoad)); }
        }

        /// <summary>
        /// Init assigns this key in the middle of the capacity messages, while the property is
        /// declared next to TestLoad. Only the key ties the two together.
        /// </summary>
        public string TestLoadExceedsMaxCapacity
        {
            get { return Get(nameof(TestLoadExceedsMaxCapacity)); }
            set { Set(value, nameof(TestLoadExceedsMaxCapacity)); }
        }

        public string CMV
        {
            get { return Get(nameof(CMV)); }
            set { Set(value, nameof(CMV)); }
        }

        public string Tare
        {
            get { return Get(nameof(Tare)); }
            set { Set(value, nameof(Tare)); }
        }

        public string SmallestNetWeight
        {
            get { return Get(nameof(SmallestNetWeight)); }
            set { Set(value, nameof(SmallestNetWeight)); }
        }

        public string TareVesselID
        {
            get { return Get(nameof(TareVesselID)); }
            set { Set(value, nameof(TareVesselID)); }
        }

        public string VesselDescription
        {
            get { return Get(nameof(VesselDescription)); }
            set { Set(value, nameof(VesselDescription)); }
        }

        public string TestExecution
        {
            get { return Get(nameof(TestExecution)); }
            set { Set(value, nameof(TestExecution)); }
        }

        public string StandardDeviation
        {
            get { return Get(nameof(StandardDeviation)); }
            set { Set(value, nameof(StandardDeviation)); }
        }

        public string MPE
        {
            get { return Get(nameof(MPE)); }
            set { Set(value, nameof(MPE)); }
        }
        
        public string Range
        {
            get { return Get(nameof(Range)); }
            set { Set(value, nameof(Range)); }
        }

        public string MeanValue
        {
            get { return Get(nameof(MeanValue)); }
            set { Set(value, nameof(MeanValue)); }
        }

        public string Assessment
        {
            get { return Get(nameof(Assessment)); }
            set { Set(value, nameof(Assessment)); }
        }

        public string Requirement
        {
            get { return Get(nameof(Requirement)); }
            set { Set(value, nameof(Requirement)); }
        }

        public string Result
        {
            get { return Get(nameof(Result)); }
            set { Set(value, nameof(Result)); }
        }

        public string MinimumWeight
        {
            get { return Get(nameof(MinimumWeight)); }
            set { Set(value, nameof(MinimumWeight)); }
        }

        /// <summary>
        /// The getter returns the full multi-sentence text stored under this key, including the
        /// double space between the sentences that Init writes.
        /// </summary>
        public string FortyOneDApplied
        {
            get { return Get(nameof(FortyOneDApplied)); }
            set { Set(value, nameof(FortyOneDApplied)); }
        }

        /// <summary>
        /// This key and VesselDescriptionToLong hold the same English text. They are separate keys,
        /// so each can be given a different value without affecting the other.
        /// </summary>
        public string TestTitleToLong
        {
            get { return Get(nameof(TestTitleToLong)); }
            set { Set(value, nameof(TestTitleToLong)); }
        }

        public string TareVesselIDToLong
        {
            get { return Get(nameof(TareVesselIDToLong)); }
            set { Set(value, nameof(TareVesselIDToLong)); }
        }

        /// <summary>
        /// The key uses the property name as spelled, so any external text keyed to it must use
        /// this exact spelling.
        /// </summary>
        public string VesselDescriptionToLong
        {
            get { return Get(nameof(VesselDescriptionToLong)); }
            set { Set(value, nameof(VesselDescriptionToLong)); }
        }

        public string VesselDescriptionRequiresVesselId
        {
            get { return Get(nameof(VesselDescriptionRequiresVesselId)); }
            set { Set(value, nameof(VesselDescriptionRequiresVesselId)); }
        }

        public string VesselDescriptionRequired
        {
            get { return Get(nameof(VesselDescriptionRequired)); }
            set { Set(value, nameof(VesselDescriptionRequired)); }
        }

        public string TareVesselIDRequiresTare
        {
            get { return Get(nameof(TareVesselIDRequiresTare)); }
            set { Set(value, nameof(TareVesselIDRequiresTare)); }
        }

        public string TareVesselIDRequired
        {
            get { return Get(nameof(TareVesselIDRequired)); }
            set { Set(value, nameof(TareVesselIDRequired)); }
        }

        public string TareValueIsNotUsedForCalculations
        {
            get { return Get(nameof(TareValueIsNotUsedForCalculations)); }
            set { Set(value, nameof(TareValueIsNotUsedForCalculations)); }
        }

        public string VesselDescriptionRequiresTare
        {
            get { return Get(nameof(VesselDescriptionRequiresTare)); }
            set { Set(value, nameof(VesselDescriptionRequiresTare)); }
        }

        public string SmallestNetWeightIsRequired
        {
            get { return Get(nameof(SmallestNetWeightIsRequired)); }
            set { Set(value, nameof(SmallestNetWeightIsRequired)); }
        }

        public string SmallestNetWeightMustBeGreaterThanZero
        {
            get { return Get(nameof(SmallestNetWeightMustBeGreaterThanZero)); }
            set { Set(value, nameof(SmallestNetWeightMustBeGreaterThanZero)); }
        }

        public string SmallestNetWeightExceedsMaxCapacity
        {
            get { return Get(nameof(SmallestNetWeightExceedsMaxCapacity)); }
            set { Set(value, nameof(SmallestNetWeightExceedsMaxCapacity)); }
        }

        public string AllIndicationsMustBeConfirmed
        {
            get { return Get(nameof(AllIndicationsMustBeConfirmed)); }
            set { Set(value, nameof(AllIndicationsMustBeConfirmed)); }
        }

        public string TestLoadHint
        {
            get { return Get(nameof(TestLoadHint)); }
            set { Set(value, nameof(TestLoadHint)); }
        }

        /// <summary>
        /// The short key "NA" is used as written. Its value is whatever Init or a later Set stored
        /// under "NA".
        /// </summary>
        public string NA
        {
            get { return Get(nameof(NA)); }
            set { Set(value, nameof(NA)); }
        }

        public string SelectedLane
        {
            get { return Get(nameof(SelectedLane)); }
            set { Set(value, nameof(SelectedLane)); }
        }

        public string Conveyor
        {
            get { return Get(nameof(Conveyor)); }
            set { Set(value, nameof(Conveyor)); }
        }

        public string TestingRangeNumber
        {
            get { return Get(nameof(TestingRangeNumber)); }
            set { Set(value, nameof(TestingRangeNumber)); }
        }

        public string RangeMaxCapacity
        {
            get { return Get(nameof(RangeMaxCapacity)); }
            set { Set(value, nameof(RangeMaxCapacity)); }
        }

        public string DeviceIndication
        {
            get { return Get(nameof(DeviceIndication)); }
            set { Set(value, nameof(DeviceIndication)); }
        }

        /// <summary>
        /// The getter returns the "Error from Load" text by default, because Init stored that value
        /// under "ErrorCalculation".
        /// </summary>
        public string ErrorCalculation
        {
            get { return Get(nameof(ErrorCalculation)); }
            set { Set(value, nameof(ErrorCalculation)); }
        }

        public string PassOrFail
        {
            get { return Get(nameof(PassOrFail)); }
            set { Set(value, nameof(PassOrFail)); }
        }

        public string Calibration
        {
            get { return Get(nameof(Calibration)); }
            set { Set(value, nameof(Calibration)); }
        }

        public string Tolerance
        {
            get { return Get(nameof(Tolerance)); }
            set { Set(value, nameof(Tolerance)); }
        }

        public string IndicationMinimumValue
        {
            get { return Get(nameof(IndicationMinimumValue)); }
            set { Set(value, nameof(IndicationMinimumValue)); }
        }

        /// <summary>
        /// The key is the full long identifier, not a shortened form, so a lookup by
        /// "IndicationMaximumValue" would not find this text.
        /// </summary>
        public string StaticRepeatabilityIndicationMaximumValue
        {
            get { return Get(nameof(StaticRepeatabilityIndicationMaximumValue)); }
            set { Set(value, nameof(StaticRepeatabilityIndicationMaximumValue)); }
        }

        /// <summary>
        /// As with every property, the getter passes only the key. No formatting or substitution of
        /// the 5 happens here.
        /// </summary>
        public string IndicationNotWithin5PercentTestLoadValue
        {
            get { return Get(nameof(IndicationNotWithin5PercentTestLoadValue)); }
            set { Set(value, nameof(IndicationNotWithin5PercentTestLoadValue)); }
        }

        public string IndicationDeviceMaxCapacityExceeded
        {
            get { return Get(nameof(IndicationDeviceMaxCapacityExceeded)); }
            set { Set(value, nameof(IndicationDeviceMaxCapacityExceeded)); }
        }

        public string SendTestToAWI
        {
            get { return Get(nameof(SendTestToAWI)); }
            set { Set(value, nameof(SendTestToAWI)); }
        }

        public string LoadTestResults
        {
            get { return Get(nameof(LoadTestResults)); }
            set { Set(value, nameof(LoadTestResults)); }
        }

        /// <summary>
        /// The messages in this group are looked up by their own property names, like every other
        /// entry.
        /// </summary>
        public string LMDCFileCorruptedError
        {
            get { return Get(nameof(LMDCFileCorruptedError)); }
            set { Set(value, nameof(LMDCFileCorruptedError)); }
        }

        public string LMDCErrorTitle
        {
            get { return Get(nameof(LMDCErrorTitle)); }
            set { Set(value, nameof(LMDCErrorTitle)); }
        }

        public string LMDCIndicationsError
        {
            get { return Get(nameof(LMDCIndicationsError)); }
            set { Set(value, nameof(LMDCIndicationsError)); }
        }

        /// <summary>
        /// This is the last property, and Init assigns it last. Even so, its key would be valid in
        /// any position, because each entry is looked up by name rather than by order.
        /// </summary>
        public string MultiRangeDeviceMessage
        {
            get { return Get(nameof(MultiRangeDeviceMessage)); }
            set { Set(value, nameof(MultiRangeDeviceMessage)); }
        }
    }
}
