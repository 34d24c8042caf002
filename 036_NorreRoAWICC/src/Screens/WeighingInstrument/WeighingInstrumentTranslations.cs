/*
 * Holds the user-facing texts for the weighing device screen and the device capacity view. Init
 * assigns the default English text to every property. Each property stores and reads its text
 * through the base class Get and Set, so callers always read whatever text is currently held.
 * Several of the texts are composite format strings whose {0} placeholder is filled in by the code
 * that uses them.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.WeighingInstrument
{
    /// <summary>
    /// Inside this namespace, nameof(WeighingInstrument) resolves to the enclosing namespace and
    /// evaluates to the string "WeighingInstrument". Together with "Awicc", it is the key this
    /// translation set is registered under.
    /// </summary>
    [Translation("Awicc", nameof(WeighingInstrument))]
    public class WeighingInstrumentTranslations : Translation
    {
        /// <summary>
        /// Assigns a default for every property declared below, so each text has a value before
        /// anything else sets it. The assignments go through the same Set used by the property
        /// setters.
        /// </summary>
        protected override void Init()
        {
            Title = "Weighing Device Screen";

            SystemInfoHeader = "System Information";
            SerialNumber = "Serial Number";
            Model = "Model";
            AlternateAssetId = "Alternate Asset ID";
            Class = "CLass";
            BeltSpeed = "Belt Speed";
            Manufacturer = "Manufacturer";
            AssetNumber = "Asset Number";
            AlternateModelName = "Alternate Model Name";
            MassUnitOfMeasure = "Mass Unit of Measure";
            SpeedUnitOfMeasure = "Speed Unit of Measure";
            LengthUnitOfMeasure = "Length Unit of Measure";

            // LaneFormat, ConveyorFormat and RangeFormat each take one argument in {0}.
            // DeviceCapacityViewModel fills RangeFormat with the one-based range number.
            LaneFormat = "Lane {0}";

            EntryPhotoEye = "Entry Photo-Eye Dist.";
            ExitPhotoEye = "Exit Photo-Eye Dist.";
            ScaleLength = "Scale Length";
            ScaleWidth = "Scale Width";


            DeviceCapacityHeader = "Device Capacity";
            ConveyorFormat = "Weighing Conveyor {0}";
            RangeFormat = "Range {0}";
            Capacity = "Capacity";
            D = "d Value";
            HighResD = "High res. d Value";
            E = "e Value";

            EntryPhotoEyeRequired = "Entry Photo Eye Dist. is required";
            // The {0} placeholders in the two InvalidFormat messages take a count of numeric
            // characters supplied by the caller.
            EntryPhotoEyeInvalidFormat = "Entry Photo Eye Dist. accepts {0} numeric characters";
            ExitPhotoEyeRequired = "Exit Photo Eye Dist. is required";
            ExitPhotoEyeInvalidFormat = "Exit Photo Eye Dist. accepts {0} numeric characters";
        }

        /// <summary>
        /// Every property below uses the same pattern: the getter calls Get() and the setter calls
        /// Set(value), with no key argument passed. Storage and lookup are therefore left entirely
        /// to the Translation base class.
        /// </summary>
        public string ExitPhotoEyeRequired { get => Get(); set => Set(value); }

        public string ExitPhotoEyeInvalidFormat { get => Get(); set => Set(value); }

        public string EntryPhotoEyeRequired { get => Get(); set => Set(value); }

        public string EntryPhotoEyeInvalidFormat { get => Get(); set => Set(value); }

        public string E { get => Get(); set => Set(value); }

        public string HighResD { get => Get(); set => Set(value); }

        public string D { get => Get(); set => Set(value); }

        public string Capacity { get => Get(); set => Set(value); }

        public string RangeFormat { get => Get(); set => Set(value); }

        public string ConveyorFormat { get => Get(); set => Set(value); }

        public string DeviceCapacityHeader { get => Get(); set => Set(value); }

        public string ScaleWidth { get => Get(); set => Set(value); }

        public string ScaleLength { get => Get(); set => Set(value); }

        public string ExitPhotoEye { get => Get(); set => Set(value); }

        public string EntryPhotoEye { get => Get(); set => Set(value); }

        public string LaneFormat { get => Get(); set => Set(value); }

        public string LengthUnitOfMeasure { get => Get(); set => Set(value); }

        public string SpeedUnitOfMeasure { get => Get(); set => Set(value); }

        public string MassUnitOfMeasure { get => Get(); set => Set(value); }

        public string AlternateModelName { get => Get(); set => Set(value); }

        public string AssetNumber { get => Get(); set => Set(value); }

        public string Manufacturer { get => Get(); set => Set(value); }

        public string BeltSpeed { get => Get(); set => Set(value); }

        public string Class { get => Get(); set => Set(value); }

        public string AlternateAssetId { get => Get(); set => Set(value); }

        public string Model { get => Get(); set => Set(value); }

        public string SerialNumber { get => Get(); set => Set(value); }

        public string SystemInfoHeader { get => Get(); set => Set(value); }

        public string Title { get => Get(); set => Set(value); }
    }
}
