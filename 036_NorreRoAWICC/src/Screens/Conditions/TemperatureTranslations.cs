using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.Conditions
{
    [Translation("Awicc", "Conditions-Temperature")]
    public class TemperatureTranslations : Translation
    {
        /// <summary>
        /// Member for the Temperature header.
        /// </summary>
        public string TemperatureHeader
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Degrees Celsius.
        /// </summary>
        public string DegreesCelsius
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Degrees Fahrenheit.
        /// </summary>
        public string DegreesFahrenheit
        {
            get => Get();
            set => Set(value);
        }

        /// <inheritdoc />
        protected override void Init()
        {
            TemperatureHeader   = "Temperature";
            // The unit symbols are stored as translatable entries; the out-of-bounds message
            // places one of them after each limit.
            DegreesCelsius      = "°C";
            DegreesFahrenheit   = "°F";
        }
    }

    [Translation("Awicc", "Conditions-Temperature-Validations")]
    public class TemperatureValidationTranslations : Translation
    {
        /// <summary>
        /// Member for the Temperature Confirmation Required.
        /// </summary>
        public string TemperatureConfirmationRequired
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Temperature Out Of Bounds.
        /// </summary>
        public string TemperatureOutOfBounds
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Temperature Confirmation Rules.
        /// </summary>
        public string TemperatureConfirmationRules
        {
            get => Get();
            set => Set(value);
        }

        /// <inheritdoc />
        protected override void Init()
        {
            TemperatureConfirmationRequired = "Temperature confirmation is required";
            // The placeholders are used out of order: {0} is the stage, {1} the unit, {2} and {3}
            // the lower and upper limits. For example, with "ambient", "°C", 10 and 30 it reads
            // "Allowed range for ambient temperature is 10°C to 30°C".
            TemperatureOutOfBounds          = "Allowed range for {0} temperature is {2}{1} to {3}{1}";
            // The text lists when confirmation is needed, so the wording has to be kept in step
            // with the checks that require it.
            TemperatureConfirmationRules    = "Temperature must be confirmed when starting, resuming, and before finishing the certificate, temperature is not required before continuing to As Left testing";
        }
    }
}
