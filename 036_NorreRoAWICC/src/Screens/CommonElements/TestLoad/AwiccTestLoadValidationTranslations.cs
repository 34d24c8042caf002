/*
 * Extends the shared test load translations with AWICC-specific default texts for range, precision
 * and weight-composition failures, registered under the "Awicc" / "TestLoad-Validations" key.
 */
namespace NorreRo.AWICC.Screens.CommonElements.TestLoad
{
	using NorreRo.CommonUi.ScreenElements.TestLoad;
	using PRIRONOR.Translations;

	[TranslationAttribute("Awicc", "TestLoad-Validations")]
	public class AwiccTestLoadValidationTranslations : TestLoadTranslations
	{
		#region Overriden Methods

		protected override void Init()
		{
			// The base texts are initialised first, so the assignments below are applied after
			// them.
			base.Init();

			TestLoadPrecisionFailure = "Test load are outside the valid range";
			TestLoadMinimumValue = "Test load value is below allowed minimum";
			TestLoadMaximumValue = "Test load value is above allowed maximum";
			TestLoadOutOfSuggestedRangeError = "Test load value is out of suggested range";
			// Used when the entered test load cannot be made up from the weights in the available
			// weight sets.
			TestLoadWeightsCompositionFailure = "Unable to select weights from available weight sets for the provided test load value";
		}

		#endregion

		#region Properties

		public string TestLoadMaximumValue
		{
			get => Get();
			set => Set(value);
		}

		public string TestLoadMinimumValue
		{
			get => Get();
			set => Set(value);
		}

		public string TestLoadWeightsCompositionFailure
		{
			get => Get();
			set => Set(value);
		}

		public string TestLoadPrecisionFailure
		{
			get => Get();
			set => Set(value);
		}

		public string TestLoadOutOfSuggestedRangeError
		{
			get => Get();
			set => Set(value);
		}

		#endregion
	}
}
