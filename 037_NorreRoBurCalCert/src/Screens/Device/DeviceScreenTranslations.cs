/*
 * Supplies the Device screen's display strings: Init fills each property with its English default,
 * and every property reads and writes its text through the base class's Get and Set, using the
 * property's own name as the key.
 */
using PRIRONOR.Translations;

namespace NorreRo.BurCalCert.Screens.Device
{
    [Translation("BurCalCert", "Device")]
    public class DeviceScreenTranslations : Translation
    {
        public DeviceScreenTranslations()
        {
        }

        /// <summary>
        /// Init assigns through the property setters, so each default is stored by Set under the
        /// same key that the getter later reads.
        /// </summary>
        protected override void Init()
        {
            Header = "Device";
            DeviceDetailsHeader = "Device Details";
            DeviceInformationHeader = "Device Information";
            TitratorLabel = "Titrator";
            BuretteDriveLabel = "Burette Drive";
            InformationButtonContent = "Get Information";
        }

        public string Header
        {
            // The key comes from nameof, so renaming a property also changes the key its text is
            // stored and looked up under.
            get { return Get(nameof(Header)); }
            set { Set(value, nameof(Header)); }
        }
        public string DeviceDetailsHeader
        {
            get { return Get(nameof(DeviceDetailsHeader)); }
            set { Set(value, nameof(DeviceDetailsHeader)); }
        }
        public string DeviceInformationHeader
        {
            get { return Get(nameof(DeviceInformationHeader)); }
            set { Set(value, nameof(DeviceInformationHeader)); }
        }
        public string TitratorLabel
        {
            get { return Get(nameof(TitratorLabel)); }
            set { Set(value, nameof(TitratorLabel)); }
        }
        public string BuretteDriveLabel
        {
            get { return Get(nameof(BuretteDriveLabel)); }
            set { Set(value, nameof(BuretteDriveLabel)); }
        }
        public string InformationButtonContent
        {
            get { return Get(nameof(InformationButtonContent)); }
            set { Set(value, nameof(InformationButtonContent)); }
        }
    }
}
