/*
 * Supplies the default English texts for the NAWI control instrument setup screen: panel titles,
 * field labels, display-mode and range-type names, and the validation and confirmation messages.
 * Init writes every text through the property setters. Each property reads and writes its value
 * through the base Translation's Get and Set rather than through a field of its own. The setup
 * view models take an instance of this class and pass it, together with nameof of each of their
 * properties, into every ViewModelPropertyEx they build; names such as SerialNumber and
 * HighResolution appear in both places. Some texts are composite format strings whose numbered
 * placeholders callers must fill in order.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.Setup
{
    /// <summary>
    /// The second argument repeats the class name without its Translations suffix; both arguments
    /// are fixed strings, so renaming the class does not change them.
    /// </summary>
    [TranslationAttribute("Awicc", "NAWIControlInstrumentSetup")]
    public class NAWIControlInstrumentSetupTranslations : Translation
    {
        /// <summary>
        /// Assigns a default to each of the 40 properties declared below, exactly once; a new text
        /// needs both a property in the shape used below and a line here, or it gets no default
        /// from this method.
        /// </summary>
        protected override void Init()
        {
            Title = "NAWI Control Instrument Setup";
            DevicePanel = "Device Attributes Panel";
            SerialNumber = "Serial Number";
            Manufacturer = "Manufacturer";
            Model = "Model";
            TerminalModel = "Terminal Model";
            TerminalManufacturer = "Terminal Manufacturer";
            LastCalibrationDate = "Last Calibration Date";
            WeighingConfigurationPanel = "Weighing Configuration Panel";
            InstrumentType = "Instrument Type";
            Ranges = "Ranges";
            DisplayModePanel = "Display Mode Panel";
            Normal = "Normal";
            HighResolution = "High Resolution";
            HighResolutionByRange = "High Resolution By Range";
            HighResolutionValue = "High Resolution Value";
            Capacity = "Capacity";
            DValue = "d";
            EValue = "e";
            HighResValue = "High Res. Value";
            // Composite format string with one placeholder: formatted with string.Format and 2, it
            // reads "Range 2".
            RangeNumber = "Range {0}";
            MultiInterval = "Multi Interval";
            MultipleRange = "Multiple Range";
            SingleRange = "Single Range";
            UnitOfMeasure = "Unit Of Measure";
            SetupConfiguration = "Setup Configuration";
            // The numeric rules quoted in these messages (last digit 1, 2 or 5, at most 7
            // decimals, a single non-zero digit) are plain text and are not tied to any value in
            // this class, so a changed limit means editing the wording here as well.
            RangeResolutionLastSignificantDigitError = "Last significant digit must be 1, 2, or 5";
            // Takes five arguments in this order: CI range, its d, AWI range, its d, package;
            // passed to string.Format with fewer than five arguments, it throws FormatException.
            NAWIResolutionFinerThanAWIResolutionError =
                "The CI range {0}/d={1} is not finer or equal to the equivalent Range {2}/ d={3} on the AWI for Package {4}";
            RangeHighResolutionNotNullError = "High Resolution Value can't be null";
            RangeHighResolutionFinerThanDError = "Value must be finer than the d value for the range";
            ArticleMustBeLesserThanCapacityError =
                "Capacity must be greater or equal than nominal gross weight of the heaviest package";
            // Worded as a yes/no question, so it reads as a confirmation prompt rather than as an
            // error.
            SetupConfigurationChanged =
                "Control Instrument configuration has changed since performing the pre-test, the pre-test results will be discarded. Proceed?";
            RangeHighResolutionPrecisionError = "Value cannot have more than 7 digits to the right of the decimal";
            RangeHighResolutionGreaterThanZeroError = "High Resolution value must be greater than 0";
            DGreaterThan0Error = "Parameter d must be greater than 0";
            DNotEmptyError = "Parameter d cannot be empty";
            EGreaterThan0Error = "Parameter e must be greater than 0";
            DGreaterThanEError = "d value cannot be greater then e value";
            DGreaterThanCapacityError = "d value cannot be greater then Capacity";
            RangeResolutionTooManyNonZeroDigitsError = "Value can't have more than one non zero digits";
        }

        /// <summary>
        /// Every property in this class has this same shape: the getter calls the base Get() with
        /// no argument and the setter passes the value to Set, so the texts are held by the base
        /// class and nothing here stores them.
        /// </summary>
        public string Title
        {
            get => Get();
            set => Set(value);
        }

        public string SerialNumber
        {
            get => Get();
            set => Set(value);
        }
        public string RangeResolutionTooManyNonZeroDigitsError
        {
            get => Get();
            set => Set(value);
        }
        public string Manufacturer
        {
            get => Get();
            set => Set(value);
        }
        public string Model
        {
            get => Get();
            set => Set(value);
        }
        public string InstrumentType
        {
            get => Get();
            set => Set(value);
        }

        public string RangeHighResolutionPrecisionError
        {
            get => Get();
            set => Set(value);
        }

        public string RangeHighResolutionGreaterThanZeroError
        {
            get => Get();
            set => Set(value);
        }

        public string Ranges
        {
            get => Get();
            set => Set(value);
        }
        public string Normal
        {
            get => Get();
            set => Set(value);
        }
        public string HighResolution
        {
            get => Get();
            set => Set(value);
        }
        public string HighResolutionValue
        {
            get => Get();
            set => Set(value);
        }
        public string HighResolutionByRange
        {
            get => Get();
            set => Set(value);
        }
        public string DevicePanel
        {
            get => Get();
            set => Set(value);
        }

        public string WeighingConfigurationPanel
        {
            get => Get();
            set => Set(value);
        }

        public string DisplayModePanel
        {
            get => Get();
            set => Set(value);
        }

        public string TerminalModel
        {
            get => Get();
            set => Set(value);
        }

        public string TerminalManufacturer
        {
            get => Get();
            set => Set(value);
        }

        public string LastCalibrationDate
        {
            get => Get();
            set => Set(value);
        }

        public string Capacity
        {
            get => Get();
            set => Set(value);
        }
        public string DValue
        {
            get => Get();
            set => Set(value);
        }
        public string EValue
        {
            get => Get();
            set => Set(value);
        }
        public string HighResValue
        {
            get => Get();
            set => Set(value);
        }
        /// <summary>
        /// Holds the format string set in Init, not a finished label; read it and fill {0} before
        /// display.
        /// </summary>
        public string RangeNumber
        {
            get => Get();
            set => Set(value);
        }

        public string MultiInterval
        {
            get => Get();
            set => Set(value);
        }

        public string MultipleRange
        {
            get => Get();
            set => Set(value);
        }
        public string SingleRange
        {
            get => Get();
            set => Set(value);
        }
        public string UnitOfMeasure
        {
            get => Get();
            set => Set(value);
        }

        public string RangeResolutionLastSignificantDigitError
        {
            get => Get();
            set => Set(value);
        }

        public string NAWIResolutionFinerThanAWIResolutionError
        {
            get => Get();
            set => Set(value);
        }

        public string RangeHighResolutionFinerThanDError
        {
            get => Get();
            set => Set(value);
        }

        public string RangeHighResolutionNotNullError
        {
            get => Get();
            set => Set(value);
        }

        public string ArticleMustBeLesserThanCapacityError
        {
            get => Get();
            set => Set(value);
        }

        public string SetupConfiguration
        {
            get => Get();
            set => Set(value);
        }

        public string SetupConfigurationChanged
        {
            get => Get();
            set => Set(value);
        }

        public string DGreaterThan0Error
        {
            get => Get();
            set => Set(value);
        }
        public string DNotEmptyError
        {
            get => Get();
            set => Set(value);
        }
        public string EGreaterThan0Error
        {
            get => Get();
            set => Set(value);
        }

        public string DGreaterThanEError
        {
            get => Get();
            set => Set(value);
        }

        public string DGreaterThanCapacityError
        {
            get => Get();
            set => Set(value);
        }
    }
}
