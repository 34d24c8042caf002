/*
 * Provides the default English labels, column headers, prompts and error messages for the dynamic
 * test load setup screen, which lists test loads with their weights, dimensions, conveyors and
 * throughput. Init seeds every property through its setter, and each property is a thin wrapper
 * over the base class's Get and Set. Several strings are composite format patterns with numbered
 * slots, so whoever formats them must supply arguments that match the slots each pattern uses.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition
{
    /// <summary>
    /// The two attribute arguments tag this set of strings; the other translation classes here
    /// share the first value and differ in the second.
    /// </summary>
    [Translation("Awicc", "DynamicTestLoad")]
    public class DynamicTestLoadTranslations : Translation
    {
        protected override void Init()
        {
            Title = "Dynamic Test Load Setup";
            TestLoadInventory = "Test Load Inventory";
            TestLoadId = "Test Load ID";
            TestLoadName = "Test Load Name";
            // These are short forms for grid column headers; the full NominalNetWeight label is
            // set separately below.
            PercentOfDeviceCapacityHeader = "% Max";
            NominalNetWeightHeader = "Nominal";
            OnAWI = "On AWI";
            NominalNetWeight = "Nominal Net Weight";
            Length = "Length";
            PresetTareWeight = "Preset Tare Weight";
            // In the tare error texts below, the tare limit is a capacity minus the net weight,
            // which keeps net plus tare within that capacity.
            NominalGrossWeight = "Nominal Gross Weight";
            RequiresEccentricityCalibration = "Requires Eccentricity Calibration";
            ApplicableConveyors = "Applicable Conveyors";
            SumScale = "Sum Scale";
            // The single {0} slot takes the conveyor identifier, so formatting with 2 gives
            // "Conveyor 2".
            ConveyorFormat = "Conveyor {0}";
            TargetThroughput = "Target Throughput";
            Speed = "Configured Speed";
            CorrectionFactor = "Correction Factor";
            ItemsPerMinute = "Items Per Minute";
            Delete = "Delete";
            Width = "Width";
            Height = "Height";
            ArticlePhoto = "Article Photo";
            AWIInventory = "AWI inventory";
            TransportDirection = "Transport Direction";
            ToleranceNotFoundError = "No tolerance exists for the package weight and selected tolerance";
            CropPhotoInfo = "Crop image using click and drag, then double click within the cropped area";
            // In this prompt {0} takes the article identifier; this prompt and the next both warn
            // that confirming discards pre-test results and package calibrations.
            ArticleUsedInNAWIPreTest = "Article {0} is used in NAWI pre-test, the pre-test results and any existing package calibrations will be discarded. Proceed?";
            HeaviestArticleChanged = "The heaviest package in the inventory changed since performing the pre-test, the pre-test results and any existing package calibrations will be discarded. Proceed?";
            High = "High";
            Medium = "Medium";
            Low = "Low";
            // Capacity errors come in pairs: net weight is checked against device capacity and
            // against the selected conveyors' capacity, and tare is checked the same two ways.
            MaxNetValueForDeviceCapacityReachedError = "Maximum allowed value is device max capacity";
            MaxNetValueForConveyorCapacityReachedError = "Nominal net weight for package is greater than the maximum allowed capacity of the selected conveyors";
            // Only slot {1} appears, so the formatter must pass at least two arguments with the
            // limit second, and {0} is not shown. For example, with a conveyor capacity of 60 and
            // a net weight of 15, {1} would receive 45.
            MaxTareValueForConveyorCapacityReachedError = "Maximum allowed value is {1} (max allowed capacity of selected conveyors minus package nominal net weight)";
            // Uses the same {1}-only pattern as the conveyor version, with the limit taken as
            // device max capacity minus nominal net weight.
            MaxTareValueForDeviceCapacityReachedError = "Maximum allowed value is {1} (device max capacity minus package nominal net weight)";
            // Also uses only slot {1}, which takes the smallest weight step a value may be
            // expressed in.
            FinestDValueError = "The weight cannot be defined with a measurement smaller than {1}";
            AtLeastConveyorMustBeSelectedError = "At least one conveyor must be selected.";
            GrossWeightGreaterThanMaxConveyorCapacityError = "Package gross weight exceeds maximum conveyor capacity.";
        }

        /// <summary>
        /// Each property below follows one pattern: the getter returns Get() and the setter passes
        /// the value to Set(), so storage lives in the base class and no field is kept here.
        /// </summary>
        public string Title
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string ArticlePhoto
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestLoadInventory
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestLoadId
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string TestLoadName
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string NominalNetWeight
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string NominalNetWeightHeader
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string PercentOfDeviceCapacityHeader
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string OnAWI
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Height
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Length
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Width
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string PresetTareWeight
        {
            get { return Get(); }
            set { Set(value);}
        }

        public string NominalGrossWeight
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string RequiresEccentricityCalibration
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string ApplicableConveyors
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string SumScale
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TargetThroughput
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Speed
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string CorrectionFactor
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ItemsPerMinute
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Delete
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        /// <summary>
        /// Holds the one-slot conveyor pattern seeded in Init, which callers format once per
        /// conveyor instead of showing it as-is.
        /// </summary>
        public string ConveyorFormat
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string AWIInventory
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TransportDirection
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string ToleranceNotFoundError
        {
            get { return Get(); }
            set { Set(value); }
        }
        
        public string CropPhotoInfo
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ArticleUsedInNAWIPreTest
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string HeaviestArticleChanged
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string High
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Medium
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Low
        {
            get { return Get(); }
            set { Set(value); }
        }
        public string MaxNetValueForDeviceCapacityReachedError
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string MaxNetValueForConveyorCapacityReachedError
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string MaxTareValueForConveyorCapacityReachedError
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string MaxTareValueForDeviceCapacityReachedError
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// This pattern uses only slot {1}; see Init for the argument rule.
        /// </summary>
        public string FinestDValueError
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string AtLeastConveyorMustBeSelectedError
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string GrossWeightGreaterThanMaxConveyorCapacityError
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
