/*
 * Supplies the default English messages for validation failures on the dynamic repeatability
 * screens, such as a missing nominal weight or an indication outside the allowed range,
 * readability or device capacity. Init assigns each default through the property setters, and
 * every property reads and writes through the base class's Get and Set, with the same key literal
 * in both accessors. The attribute shares the "Awicc" first string with the main translations
 * class but uses its own second string.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicRepeatability
{
    [Translation( "Awicc", "DynamicRepeatabilityValidations" )]
    public class DynamicRepeatabilityValidationTranslations : Translation
    {
        protected override void Init()
        {
            // The net and gross defaults have identical text but sit under separate keys, so each
            // can be changed on its own.
            NominalNetWeightRequired = "Value Required, navigate back to TestLoad screen";
            NominalGrossWeightRequired = "Value Required, navigate back to TestLoad screen";
            TestLoadWeightRequired = "No TestLoad Weight defined, navigate back to TestLoad Screen";
            IndicationNullValue = "Indication is required";
            IndicationOutOfReadability = "Indication is out of readability range";
            ToleranceNotFoundError = "No tolerance exists for this device, return to the Method screen and select Custom Tolerance or No Tolerance";
            IndicationMinimumValue = "Indication value is below allowed minimum";
            IndicationMaximumValue = "Indication value is above allowed maximum";
            IndicationDeviceMaxCapacityExceeded = "Indication value exceeds the device's max capacity";
            // The single quotes around d and around the word pair are literal characters kept in
            // the message text.
            IndicationUSBResolutionError = "The readability of the indication value from the file doesn't match the defined 'd'/high res value of the device range";

        }

        public string NominalNetWeightRequired
        {
            get => Get( "NominalNetWeightRequired" );
            set => Set( value, "NominalNetWeightRequired" );
        }

        public string NominalGrossWeightRequired
        {
            get => Get( "NominalGrossWeightRequired" );
            set => Set( value, "NominalGrossWeightRequired" );
        }

        /// <summary>
        /// The key literal matches the property name, as in every other property here. The setter
        /// must pass the same literal to Set that the getter passes to Get.
        /// </summary>
        public string IndicationUSBResolutionError
        {
            get => Get("IndicationUSBResolutionError");
            set => Set(value, "IndicationUSBResolutionError");
        }

        public string TestLoadWeightRequired
        {
            get => Get( "TestLoadWeightRequired" );
            set => Set( value, "TestLoadWeightRequired" );
        }

        /// <summary>
        /// The block-bodied accessors from here down behave the same as the expression-bodied ones
        /// above: Get and Set called with one shared key literal.
        /// </summary>
        public string IndicationNullValue
        {
            get { return Get( "IndicationNullValue" ); }
            set { Set( value, "IndicationNullValue" ); }
        }
        public string IndicationOutOfReadability
        {
            get { return Get( "IndicationOutOfReadability" ); }
            set { Set( value, "IndicationOutOfReadability" ); }
        }

        public string ToleranceNotFoundError
        {
            get { return Get( "ToleranceNotFoundError" ); }
            set { Set( value, "ToleranceNotFoundError" ); }
        }

        public string IndicationMaximumValue
        {
            get { return Get( "IndicationMaximumValue" ); }
            set { Set( value, "IndicationMaximumValue" ); }
        }

        public string IndicationMinimumValue
        {
            get { return Get( "IndicationMinimumValue" ); }
            set { Set( value, "IndicationMinimumValue" ); }
        }

        public string IndicationDeviceMaxCapacityExceeded
        {
            get { return Get( "IndicationDeviceMaxCapacityExceeded" ); }
            set { Set( value, "IndicationDeviceMaxCapacityExceeded" ); }
        }
    }
}
