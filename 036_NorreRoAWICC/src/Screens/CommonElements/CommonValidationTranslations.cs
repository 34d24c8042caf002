/*
 * Provides the default English texts for the shared AWICC validation messages, registered under
 * the "Awicc" / "Common-Validation" translation key.
 */
namespace NorreRo.AWICC.Screens.CommonElements
{
	using PRIRONOR.Translations;

	[TranslationAttribute("Awicc", "Common-Validation")]
	public class CommonValidationTranslations : Translation
	{
		#region Overriden Methods

		protected override void Init()
		{
			ValueRequired = "Value is required";
			// The {0} placeholders are left for the code that shows the message, for example the
			// lower bound or the allowed number of decimal places.
			ValueGreaterOrEqualTo = "Value must be greater or equal to {0}";
			MaximumNumberOfDecimalPlaces = "Maximum allowed number of decimal places is {0}";
		}

		#endregion

		#region Properties

		public string ValueRequired
		{
			get { return Get(); }
			set { Set(value); }
		}

		public string ValueGreaterOrEqualTo
		{
			get { return Get(); }
			set { Set(value); }
		}

		public string MaximumNumberOfDecimalPlaces
		{
			get { return Get(); }
			set { Set(value); }
		}

		#endregion
	}
}
