/*
 * Provides the default English texts for indication validation messages, registered under the
 * "Awicc" / "Indication-Validations" key.
 */
namespace NorreRo.AWICC.Screens.CommonElements.Indications
{
	using PRIRONOR.Translations;

	[TranslationAttribute("Awicc", "Indication-Validations")]
	public class IndicationValidationTranslations : Translation
	{
		#region Overriden Methods

		protected override void Init()
		{
			IndicationMinimumValue = "Indication value is below allowed minimum";
			IndicationMaximumValue = "Indication value is above allowed maximum";
			// Unlike the other two messages, this text has no placeholder and is not
			// sentence-cased.
			IndicationRequired = "Indication Required";
		}

		#endregion

		#region Properties
		public string IndicationMinimumValue
		{
			get => Get();
			set => Set(value);
		}

		public string IndicationMaximumValue
		{
			get => Get();
			set => Set(value);
		}

		public string IndicationRequired
		{
			get => Get();
			set => Set(value);
		}

		#endregion
	}
}
