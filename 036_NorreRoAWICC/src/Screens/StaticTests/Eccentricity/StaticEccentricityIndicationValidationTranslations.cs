/*
 * Supplies the default English messages shown when a static eccentricity indication fails
 * validation. The texts are stored through the inherited Get and Set, with each property's own
 * name as the key. Init calls the base Init first and then assigns the two messages added by this
 * class.
 */
namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity
{
	using PRIRONOR.Translations;
    using CommonElements.Indications;

    [Translation("Awicc", "StaticEccentricity-Indication-Validation")]
	public class StaticEccentricityIndicationValidationTranslations : IndicationValidationTranslations
	{
		/// <inheritdoc />
		protected override void Init()
		{
		    base.Init();

            IndicationNotWithin5PercentTestLoadValue = "Reading values should be within 5% of the test load value";
		    IndicationDeviceMaxCapacityExceeded = "Indication value exceeds the device's max capacity";
		}

		public string IndicationNotWithin5PercentTestLoadValue
		{
			// nameof makes the property name the key, so renaming this property also changes the
			// key used to read and write its text.
			get { return Get(nameof(IndicationNotWithin5PercentTestLoadValue)); }
			set { Set(value, nameof(IndicationNotWithin5PercentTestLoadValue)); }
		}

        public string IndicationDeviceMaxCapacityExceeded
		{
			get { return Get(nameof(IndicationDeviceMaxCapacityExceeded)); }
			set { Set(value, nameof(IndicationDeviceMaxCapacityExceeded)); }
		}
	}
}
