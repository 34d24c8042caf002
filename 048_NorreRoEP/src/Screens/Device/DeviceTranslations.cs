/*
 * Holds a translatable Header text, defaulting to "Device", tagged with the Ep/Device translation
 * attribute.
 */
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.Device
{
	[Translation("Ep", "Device")]
	public class DeviceTranslations : Translation
	{
		protected override void Init()
		{
			Header = "Device";
		}

		public string Header
		{
			// The property name serves as the key for both the base Get and Set.
			get => Get(nameof(Header));
			set => Set(value, nameof(Header));
		}
	}
}
