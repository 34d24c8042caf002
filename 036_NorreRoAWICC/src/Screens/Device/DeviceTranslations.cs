using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.Device
    {
    /// <summary>
    /// Class containing the translation for this screen
    /// </summary>
    [Translation("Awicc", "Device")]
    public class DeviceTranslations : Translation
        {

        /// <summary>
        /// Gets the English texts
        /// </summary>
        protected override void Init()
            {
            // Init sets the English text for every property that has a value here. Each assignment
            // goes through that property's setter, which calls Set, so the order only matters when
            // the same property is assigned more than once.
            Title = "Weighing Device Screen";
            DeviceDetailsHeader = "Device Details";
            SerialNumber = "Serial Number";
            Model = "Model";
            AlternateAssetId = "Alternate Asset ID";
            Class = "Class";
            // This label ends with a colon, unlike most labels here. The colon is part of the
            // text, so the view must not add another one.
            ConfiguredBeltSpeedInbound = "Configured Belt Speed (Inbound):";
            ConfiguredBeltSpeedOutbound = "Configured Belt Speed (Outbound):";
            Inbound = "Inbound";
            Outbound = "Outbound";
            Manufacturer = "Manufacturer";
            AssetNumber = "Asset Number";
            AlternateAssetNumber = "Alternate Asset Number";
            AlternateModelName = "Alternate Model Name";
            // This text is overwritten later in Init by "Mass:". After Init, MassUnitOfMeasure
            // holds "Mass:", not this value.
            MassUnitOfMeasure = "Mass Unit of Measure";
            // This text is overwritten later in Init by "Speed:". After Init, SpeedUnitOfMeasure
            // holds "Speed:", not this value.
            SpeedUnitOfMeasure = "Speed Unit of Measure";
            LengthUnitOfMeasure = "Length Unit of Measure";
            Length = "Length";
            // This is a composite format string with a single {0} placeholder. For example,
            // formatting it with 2 gives "Lane 2". Any translation must keep exactly one {0}, or
            // formatting with one argument will fail or drop the number.
            LaneFormat = "Lane {0}";
            EntryPhotoEye = "Entry Photo-Eye Dist.";
            ExitPhotoEye = "Exit Photo-Eye Dist.";
            ScaleLength = "Scale Length";
            ScaleWidth = "Scale Width";
            DeviceCapacityHeader = "Device Capacity";
            // This is a format string with one placeholder. Formatting it with 1 gives "Conveyor
            // 1". Translations must keep the {0}.
            ConveyorFormat = "Conveyor {0}";
            // This is a format string with one placeholder. Formatting it with 3 gives "Range 3".
            // Translations must keep the {0}.
            RangeFormat = "Range {0}";
            Capacity = "Capacity";
            D = "d Value";
            E = "e Value";
            EntryPhotoEyeRequired = "Entry Photo Eye Dist. is required";
            // Here {0} stands for the allowed number of numeric characters. Formatting it with 6
            // gives "Entry Photo Eye Dist. accepts 6 numeric characters". Translations must keep
            // the {0}.
            EntryPhotoEyeInvalidFormat = "Entry Photo Eye Dist. accepts {0} numeric characters";
            ExitPhotoEyeRequired = "Exit Photo Eye Dist. is required";
            // This has the same {0} rule as the entry photo-eye message. Formatting it with 6
            // gives "Exit Photo Eye Dist. accepts 6 numeric characters".
            ExitPhotoEyeInvalidFormat = "Exit Photo Eye Dist. accepts {0} numeric characters";
            ConveyorDetails = "Conveyor Details";
            InstrumentType = "Instrument Type";
            SumScale = "Sum Scale";
            Yes = "Yes";
            No = "No";
            SingleRange = "Single Range";
            MultiInterval = "Multi-Interval";
            MultipleRange = "Multiple Range";
            WindowComparator = "Window Comparator";
            SupportsBiDirectional = "Device supports Bidirectional operation"; 
            LaneLength = "Lane Length";
            UnitsOfMeasure = "Units of measure";
            // This second assignment replaces "Mass Unit of Measure" set above, so the label ends
            // up as "Mass:". Swapping the two lines would change the text that is shown.
            MassUnitOfMeasure = "Mass:";
            // This replaces "Speed Unit of Measure" set above. The text that remains is "Speed:".
            SpeedUnitOfMeasure = "Speed:";
            DimensionsUnitOfMeasure = "Dimensions:";
            AWIType = "AWI Type";
            ModelType = "Model Type";
            ProcedureHeader = "Procedure";
            SkipAsFound = "Skip As Found Testing";
            Direction = "Direction";
            TemperatureCoefficient = "Temperature Coefficient";
            TemperatureRangeOnSite = "Temperature Range On Site";
            // The degree sign is not an ASCII character. The source file has to keep an encoding
            // that preserves it, or the unit will show up garbled.
            DegreesCelsius = "°C";
            DegreesFahrenheit = "°F";
            RequiredValue = "Value Required";
            Global = "Global";
            Matrix = "Matrix";
            Package = "Package";
            CorrectionFactorType = "Correction Factor Type";
            DisplayMode = "Display Mode";
            Normal = "Normal";
            HighResolution = "High Resolution";
            HighResolutionValue = "High resolution value";
            HighResolutionByRange = "High Resolution By Range";
            HighResValue = "High Res Value";
            // This message describes a limit of seven decimal places. For example, 0.0000001 has
            // seven and fits the text, while 0.00000005 has eight.
            RangeHighResolutionPrecisionError = "Value cannot have more than 7 digits to the right of the decimal";
            // This message describes a rule on the last significant digit. For example, 0.005 and
            // 0.02 end in 5 and 2 and match the text, while 0.003 ends in 3.
            RangeResolutionLastSignificantDigitError = "Last significant digit must be 1, 2, or 5";
            // This message asks for a value smaller than the range's d value. For example, with d
            // = 0.01, the value 0.001 is finer and 0.05 is not.
            RangeHighResolutionFinerThanDError = "Value must be finer than the d value for the range";
            RangeHighResolutionNotNullError = "High Resolution Value can't be null";
            MaxBeltSpeed = "Max Belt Speed";
            LaneWidth = "Lane Width";
            SkipAsFoundSelectedTitle = "Warning: Data will be deleted";
            // String.Concat joins the two parts with no separator. The trailing space after
            // "saved." is the only thing between the two sentences, so removing it runs them
            // together.
            SkipAsFoundSelectedDescription = string.Concat("Conditions and/or Correction factors for As Found tests have already been saved. ",
                "Choosing 'Skip as Found' will remove them from the certificate");
            SkipAsFoundSelectedYesDescription = "remove the data and resume the certificate";
            SkipAsFoundSelectedNoDescription = "keep the data and proceed with As Found testing";
            UseHighResolutionForPackageCalibrationTests = "High Resolution for Test Load Calibration";
            UseHighResolutionForStaticTests = "High Resolution for Static Tests";
            UseHighResolutionForDynamicTests = "High Resolution for Dynamic Tests";
            // This message describes a value that must be strictly greater than zero. For example,
            // 0 and -0.001 both fall outside it.
            RangeHighResolutionGreaterThanZeroError = "High Resolution value must be greater than 0";
            ConfiguredSpeedNotInSpeedUnits = "Configured Speed not in Speed Units";
        }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ExitPhotoEyeRequired
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Length
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string WindowComparator
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string MultipleRange
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string MultiInterval
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SingleRange
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Yes
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string No
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string InstrumentType
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SumScale
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ExitPhotoEyeInvalidFormat
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string EntryPhotoEyeRequired
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string EntryPhotoEyeInvalidFormat
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string LengthUnitOfMeasure
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string E
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ConveyorDetails
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string D
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Capacity
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string RangeFormat
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ConveyorFormat
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string DeviceCapacityHeader
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ScaleWidth
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ScaleLength
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ExitPhotoEye
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string EntryPhotoEye
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string LaneFormat
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string AlternateModelName
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string AssetNumber
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string AlternateAssetNumber
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Manufacturer
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ConfiguredBeltSpeedInbound
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ConfiguredBeltSpeedOutbound
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Inbound
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Outbound
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Class
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string AlternateAssetId
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Model
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SerialNumber
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string DeviceDetailsHeader
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Title
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SupportsBiDirectional
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string LaneLength
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string UnitsOfMeasure
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string MassUnitOfMeasure
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SpeedUnitOfMeasure
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string DimensionsUnitOfMeasure
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string AWIType
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ModelType
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ProcedureHeader
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SkipAsFound
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Direction
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string TemperatureCoefficient
            {
            get { return Get(); }
            set { Set(value); }
            }


        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string TemperatureRangeOnSite
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string DegreesFahrenheit
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string DegreesCelsius
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string RequiredValue
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Global
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Matrix
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Package
            {
            get { return Get(); }
            set { Set(value); }
            }
        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string CorrectionFactorType
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string DisplayMode
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string Normal
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string HighResolution
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string HighResolutionByRange
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string HighResolutionValue
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string HighResValue
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string RangeHighResolutionPrecisionError
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string RangeResolutionLastSignificantDigitError
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string RangeHighResolutionFinerThanDError
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string RangeHighResolutionNotNullError
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string MaxBeltSpeed
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string LaneWidth
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SkipAsFoundSelectedTitle
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SkipAsFoundSelectedDescription
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SkipAsFoundSelectedYesDescription
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string SkipAsFoundSelectedNoDescription
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string UseHighResolutionForPackageCalibrationTests
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string UseHighResolutionForStaticTests
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string UseHighResolutionForDynamicTests
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string RangeHighResolutionGreaterThanZeroError
            {
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string MaxiumAllowedCapacityExceededError
            {
            // This property has no default text in Init, so its value comes only from whatever is
            // assigned to it elsewhere.
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string AwiTypeNotAllowedInFSMError
            {
            // This property has no default text in Init, so its value comes only from whatever is
            // assigned to it elsewhere.
            get { return Get(); }
            set { Set(value); }
            }

        /// <summary>
        /// Gets or sets the current translation
        /// </summary>
        public string ConfiguredSpeedNotInSpeedUnits
            {
            get { return Get(); }
            set { Set(value); }
            }
        }
    }
