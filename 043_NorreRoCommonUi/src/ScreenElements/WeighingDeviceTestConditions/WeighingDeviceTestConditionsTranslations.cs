/*
 * Supplies the default English texts for the test-conditions screen. Init assigns each string, and
 * every property stores and reads its value through Set and Get, keyed by the property's own name.
 * The attribute files this set under the Common dictionary key with WeighingDeviceTestConditions
 * as its name.
 */
using NorreRo.Engine.Dictionary;
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceTestConditions
{
	[Translation(nameof(DictionaryKeys.Common), nameof(WeighingDeviceTestConditions))]
	public class WeighingDeviceTestConditionsTranslations : Translation
	{
		protected override void Init()
		{
			TestConditions = "Test Conditions";
			SkipAsFoundTesting = "Skip As Found Testing";
			ASensAdjPriorAsFound = "A Sensitivity Adjustment was made prior to the As Found Test";
			BuiltInWeight = "Built-In Weight";
			ExternalWeight = "External Weight";
			NoteInvalid = "Maximum of 30 alphanumeric characters allowed.";

			Note = "Note";
		}

		/// <summary>
		/// Each key comes from nameof, so renaming a property also changes the key that Get and Set
		/// use.
		/// </summary>
		public string TestConditions
		{
			get => Get(nameof(TestConditions));
			set => Set(value, nameof(TestConditions));
		}

		public string SkipAsFoundTesting
		{
			get => Get(nameof(SkipAsFoundTesting));
			set => Set(value, nameof(SkipAsFoundTesting));
		}

		public string ASensAdjPriorAsFound
		{
			get => Get(nameof(ASensAdjPriorAsFound));
			set => Set(value, nameof(ASensAdjPriorAsFound));
		}

		public string BuiltInWeight
		{
			get => Get(nameof(BuiltInWeight));
			set => Set(value, nameof(BuiltInWeight));
		}

		public string ExternalWeight
		{
			get => Get(nameof(ExternalWeight));
			set => Set(value, nameof(ExternalWeight));
		}

		public string Note
		{
			get => Get(nameof(Note));
			set => Set(value, nameof(Note));
		}

		public string NoteInvalid
		{
			get => Get(nameof(NoteInvalid));
			set => Set(value, nameof(NoteInvalid));
		}
	}
}
