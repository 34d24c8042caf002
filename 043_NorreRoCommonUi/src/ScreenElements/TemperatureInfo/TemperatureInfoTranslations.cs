/*
 * Supplies the default English texts for temperature coefficient and on-site temperature range
 * inputs, covering labels, unit symbols and validation messages. Init assigns each text through a
 * property setter that calls Set, and each getter returns its text through Get.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.ScreenElements.TemperatureInfo
{
    [Translation("Common", "TemperatureInfo")]
    public class TemperatureInfoTranslations : Translation
    {
        protected override void Init()
        {
            TemperatureCoefficient = "Temperature Coefficient";
            TemperatureRangeOnSite = "Temperature Range On Site";

            DegreesCelsius = "°C";
            DegreesFahrenheit = "°F";

            TemperatureCoefficientRequired = "Temperature Coefficient is required.";
            // The {0} and {1} slots hold the lower and upper bound of the allowed range, so the
            // code that formats this text must supply both, in that order.
            TemperatureCoefficientFormatValidation = "Temperature Coefficient must be in range from {0} to {1}.";

            TemperatureRangeRequired = "Temperature Range is required.";
            // This message follows the same lower-then-upper placeholder order as the coefficient
            // message above.
            TemperatureRangeFormatValidation = "Temperature Range must be in range from {0} to {1}.";
        }

        public string TemperatureCoefficientFormatValidation { get => Get(); set => Set(value); }
        public string TemperatureRangeFormatValidation { get => Get(); set => Set(value); }
        public string TemperatureRangeRequired { get => Get(); set => Set(value); }
        public string TemperatureCoefficientRequired { get => Get(); set => Set(value); }
        public string DegreesFahrenheit { get => Get(); set => Set(value); }
        public string DegreesCelsius { get => Get(); set => Set(value); }
        public string TemperatureCoefficient { get => Get(); set => Set(value); }
        public string TemperatureRangeOnSite { get => Get(); set => Set(value); }
    }
}
