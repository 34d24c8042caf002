/*
 * Holds the default English warning for a static eccentricity test load outside the suggested
 * range. The text is stored through the inherited Get and Set, keyed by the property name, and
 * base Init runs before it is assigned.
 */
namespace NorreRo.AWICC.Screens.StaticTests.Eccentricity
{
	using CommonElements.TestLoad;
	using PRIRONOR.Translations;

	[Translation("Awicc", "StaticEccentricity-TestLoad-Validation")]
	public class StaticEccentricityTestLoadValidationTranslations : AwiccTestLoadValidationTranslations
	{
		/// <inheritdoc />
		protected override void Init()
		{
			base.Init();

			TestLoadNotWithinSuggestedRange = "You have entered a test load outside of the recommended range from Euramet. This should only be done in agreement with the customer. A statement will be printed on the certificate.";
		}

		public string TestLoadNotWithinSuggestedRange
		{
			get { return Get(nameof(TestLoadNotWithinSuggestedRange)); }
			set { Set(value, nameof(TestLoadNotWithinSuggestedRange)); }
		}
	}
}
