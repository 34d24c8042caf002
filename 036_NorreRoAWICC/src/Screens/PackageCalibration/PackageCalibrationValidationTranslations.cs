/*
 * Extends the shared indication validation texts with two package calibration messages. Init lets
 * the base class fill its own texts before adding these.
 */
using NorreRo.AWICC.Screens.CommonElements.Indications;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.PackageCalibration
{
    [Translation("Awicc", "PackageCalibration-Validation")]
    public class PackageCalibrationValidationTranslations : IndicationValidationTranslations
    {
		public PackageCalibrationValidationTranslations()
		{
		}

        protected override void Init()
        {
            // Calling the base Init first keeps the inherited messages filled.
            base.Init();

            // Only slot {1} appears, so formatting needs at least two arguments, and the argument
            // at index 0 does not show in the text.
            IndicationNotWithingExpectedValue = "{1}: The indication is not within 5% of the expected value. Confirm the indication entered is accurate.";
            IndicationDeviceMaxCapacityExceeded = "Indication value exceeds the device's max capacity";
        }

        public string IndicationNotWithingExpectedValue { get => Get(); set => Set(value); }
        public string IndicationDeviceMaxCapacityExceeded { get => Get(); set => Set(value); }
    }
}
