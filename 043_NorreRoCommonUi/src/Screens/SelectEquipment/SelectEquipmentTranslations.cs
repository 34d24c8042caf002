/*
 * Supplies the English default texts for the equipment selection screen. Init gives each label its
 * default by assigning the properties below. Those properties hold no value themselves: every read
 * and write goes through the base class Get and Set.
 */
using PRIRONOR.Translations;
namespace NorreRo.CommonUi.Screens.SelectEquipment
{
	/// <summary>
	/// Tags the class with the "Common" group and the "EquipmentSelection" key, which the
	/// translation base code reads.
	/// </summary>
	[Translation("Common", "EquipmentSelection")]
	public class SelectEquipmentTranslations : Translation
	{
		/// <summary>
		/// The defaults are written through the property setters, so they go into the same storage
		/// that Get reads from. A new label needs a property below and, for it to have a default
		/// text, a line here.
		/// </summary>
		protected override void Init()
		{
			Title = "Select equipment";
			LoadingMessage = "Loading equipment...";
			// This text and SerialNumber's text below differ only in the case of "number". They
			// are still separate properties and can be translated separately.
			EquipmentNumber = "Serial Number";
			CertificateNumber = "Certificate Number";
			DateOfIssue = "Issue Date";
			HideInvalid = "Hide invalid";
			Select = "Select";
			SelectedItems = "Selected items";
			DefaultSorting = "Default sorting";
			BuretteType = "Burette Type";
			// The unit is part of the text itself, so a translation has to carry "mL" along with
			// the label.
			Volume = "Volume (mL)";
			CertifiedVolumeAt10 = "Certified Volume at 10%";
			CertifiedVolumeAt50 = "Certified Volume at 50%";
			CertifiedVolumeAt100 = "Certified Volume at 100%";
			// The text names a certified value at 10 kΩ, while the property keeps the
			// CertifiedVolumeAt prefix used by the percentage labels above.
			CertifiedVolumeAt10kO = "Certified value at 10kΩ";
			UncertaintyAt10 = "Uncertainty at 10%";
			UncertaintyAt50 = "Uncertainty at 50%";
			UncertaintyAt100 = "Uncertainty at 100%";
			Uncertainty = "Uncertainty";
			ModelType = "Model Type";
			Supplier = "Supplier";
			Tolerance = "Tolerance";
			Repeatability = "Repeatability";
			AdapterSerialNumber = "Adapter Serial Number";
			AdapterSupplier = "Adapter Supplier";
			VoltageValue = "Voltage value";
			// As with Volume, the bracketed unit (mV) is part of the text.
			Range = "Range [mV]";
			ReadingPercent = "% Reading";
			RangePercent = "% Range";
			DcVoltageAccuracy = "DC Voltage Accuracy";
			Resolution = "Resolution";
			SpanOfError = "Span of Error [μm]";
			UncertaintyResistor = "Uncertainty Resistor [mΩ]";
			TemperatureCoefficient = "Temperature Coefficient";
			SerialNumber = "Serial number";
			// This is only the unit symbol with no label words, unlike SpanOfError, whose text
			// already contains [μm].
			MicrometerUnit = "μm";
		}

		/// <summary>
		/// Declaration order here differs from the assignment order in Init and has no effect,
		/// because each property is reached by its own name.
		/// </summary>
		public string Title { get => Get(); set => Set(value); }
		public string LoadingMessage { get => Get(); set => Set(value); }
		public string EquipmentNumber { get => Get(); set => Set(value); }
		public string CertificateNumber { get => Get(); set => Set(value); }
		public string DateOfIssue { get => Get(); set => Set(value); }
		public string HideInvalid { get => Get(); set => Set(value); }
		public string Select { get => Get(); set => Set(value); }
		public string SelectedItems { get => Get(); set => Set(value); }
		public string DefaultSorting { get => Get(); set => Set(value); }
		public string ModelType { get => Get(); set => Set(value); }
		public string BuretteType { get => Get(); set => Set(value); }
		public string Volume { get => Get(); set => Set(value); }
		public string CertifiedVolumeAt10 { get => Get(); set => Set(value); }
		public string CertifiedVolumeAt50 { get => Get(); set => Set(value); }
		public string CertifiedVolumeAt100 { get => Get(); set => Set(value); }
		public string UncertaintyAt10 { get => Get(); set => Set(value); }
		public string UncertaintyAt50 { get => Get(); set => Set(value); }
		public string UncertaintyAt100 { get => Get(); set => Set(value); }
		public string Supplier { get => Get(); set => Set(value); }
		public string Tolerance { get => Get(); set => Set(value); }
		public string Repeatability { get => Get(); set => Set(value); }
		public string AdapterSerialNumber { get => Get(); set => Set(value); }
		public string AdapterSupplier { get => Get(); set => Set(value); }
		public string VoltageValue { get => Get(); set => Set(value); }
		public string CertifiedVolumeAt10kO { get => Get(); set => Set(value); }
		public string Uncertainty { get => Get(); set => Set(value); }
		public string Range { get => Get(); set => Set(value); }
		public string ReadingPercent { get => Get(); set => Set(value); }
		public string RangePercent { get => Get(); set => Set(value); }
		public string DcVoltageAccuracy { get => Get(); set => Set(value); }
		public string Resolution { get => Get(); set => Set(value); }
		public string SpanOfError { get => Get(); set => Set(value); }
		public string UncertaintyResistor { get => Get(); set => Set(value); }
		public string TemperatureCoefficient { get => Get(); set => Set(value); }
		public string SerialNumber { get => Get(); set => Set(value); }
		public string MicrometerUnit { get => Get(); set => Set(value); }
	}
}
