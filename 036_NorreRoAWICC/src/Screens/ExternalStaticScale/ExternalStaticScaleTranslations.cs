/*
 * Supplies the default English wording for the external static scale screen. Init assigns every
 * text, and each property sends reads and writes through the base Translation class's Get and Set,
 * so the screen and its validators read labels, a note and error messages by property name. The
 * Translation attribute files the class under the "Awicc" and "StaticScale" keys.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.ExternalStaticScale
{
    [Translation("Awicc", "StaticScale")]
    public class ExternalStaticScaleTranslations : Translation
    {
        /// <summary>
        /// Runs as the base class's initialisation hook. Each assignment below goes through the
        /// matching property setter, so all fourteen properties declared in this class get their
        /// default text here.
        /// </summary>
        protected override void Init()
        {
            Title = "External Static Scale";
            ProvideInformation = "Please provide the following information regarding the External Scale being calibrated statically:";
            DeviceManufacturer = "Device Manufacturer:";
            SerialNumber = "Device Serial Number:";
            LastCalibrationDate = "Device Last Calibration Date:";
            DeviceResolution = "Device Resolution (d):";
            HeaviestTestLoad = "Heaviest Dynamic Test Load:";
            Note = "NOTE: The resolution of this device must be equal to or better than the finest resolution of the automatic weighing device being calibrated. A single Repeatability test will be performed with weights corresponding to the heaviest dynamic test load used during dynamic calibration.";
            DeviceManufacturerRequired = "Device Manufacturer is required";
            // Composite format string whose {0} is filled with a character count. For example, a
            // limit of 50 gives "Device Manufacturer accepts 50 alphanumeric characters";
            // SerialNumberTooLongFormat works the same way.
            DeviceManufacturerTooLongFormat = "Device Manufacturer accepts {0} alphanumeric characters";
            SerialNumberRequired = "Device Serial Number is required";
            SerialNumberTooLongFormat = "Device Serial Number accepts {0} alphanumeric characters";
            DeviceResolutionRequired = "Device Resolution is required";
            DeviceResolutionInvalid = "Device Resolution must be equal to or finer than the finest d value of all weighing conveyors contained in the automatic weighing device for which the report is being run";
        }

        /// <summary>
        /// The error-message properties below keep no backing field, just like the labels. Their
        /// values live wherever the base class's Set stores them, so they can be replaced without
        /// touching Init.
        /// </summary>
        public string DeviceManufacturerRequired
        {
            get => Get();
            set => Set(value);
        }

        public string DeviceManufacturerTooLongFormat
        {
            get => Get();
            set => Set(value);
        }

        public string SerialNumberRequired
        {
            get => Get();
            set => Set(value);
        }

        public string SerialNumberTooLongFormat
        {
            get => Get();
            set => Set(value);
        }

        public string DeviceResolutionRequired
        {
            get => Get();
            set => Set(value);
        }

        public string DeviceResolutionInvalid
        {
            get => Get();
            set => Set(value);
        }

        public string Note
        {
            get => Get();
            set => Set(value);
        }

        public string HeaviestTestLoad
        {
            get => Get();
            set => Set(value);
        }

        public string DeviceResolution
        {
            get => Get();
            set => Set(value);
        }

        public string LastCalibrationDate
        {
            get => Get();
            set => Set(value);
        }

        public string SerialNumber
        {
            get => Get();
            set => Set(value);
        }

        public string DeviceManufacturer
        {
            get => Get();
            set => Set(value);
        }

        public string ProvideInformation
        {
            get => Get();
            set => Set(value);
        }

        public string Title
        {
            get => Get();
            set => Set(value);
        }
    }
}
