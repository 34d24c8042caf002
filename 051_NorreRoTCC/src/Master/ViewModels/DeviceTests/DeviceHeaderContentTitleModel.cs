namespace NorreRo.TCC.Master.ViewModels.DeviceTests
{
	using System;

	using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
	using NorreRo.CommonUi.Titrators;

	using PRIRONOR.WPF.MVVM;
	using PRIRONOR.WPF.MVVM.ModelProperty;

	/// <summary>
	/// Header content title model for devices
	/// </summary>
	public class DeviceHeaderContentTitleModel : HeaderContentTitleModel
	{
		/// <summary>
		/// Title model that shows the test stage as translated text.
		/// </summary>
		private readonly CommonTitratorTranslations _translations;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="testStage">Test options</param>
		/// <param name="translations">Translations</param>
		public DeviceHeaderContentTitleModel(TestStage testStage, CommonTitratorTranslations translations)
		{
			_translations = translations ?? throw new ArgumentNullException(nameof(translations));
			// The stage text is computed once at construction and never changes for this instance.
			OptionsDisplay = new ReadOnlyViewModelProperty<string>(GetOptionsDisplay(testStage));
		}

		/// <inheritdoc />
		public IReadonlyViewModelProperty<string> OptionsDisplay { get; private set; }

		/// <summary>
		/// Converts the <see cref="TestStage"/> to a human readable string
		/// </summary>
		/// <param name="options">Test test stage</param>
		/// <returns>Human readable string</returns>
		private string GetOptionsDisplay(TestStage options)
		{
			switch (options)
			{
				case TestStage.AsFound:
					return _translations.AsFound;

				case TestStage.AsLeft:
					return _translations.AsLeft;

				// Only AsFound and AsLeft are mapped; any other stage throws at construction of
				// the title model.
				default:
					throw new NotImplementedException();
			}
		}
	}
}
