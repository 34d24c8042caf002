/*
 * Supplies the equipment card captions (serial number, supplier, adapter serial number, model and
 * volume), each with an English default set in Init and read and written through the base Get and
 * Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Titrators.Screens.TestEquipment
{
    [Translation("CommonTitrator", "Cards")]
    public class CardsTranslations : Translation
    {
        protected override void Init()
        {
            SerialNumber = "Serial Number";
            Supplier = "Supplier";
            AdapterSerialNumber = "Adapter Serial Number";
            Model = "Model";
            Volume = "Volume";
        }

        public string SerialNumber { get => Get(); set => Set(value); }

        public string Supplier { get => Get(); set => Set(value); }

        public string AdapterSerialNumber { get => Get(); set => Set(value); }

        public string Model { get => Get(); set => Set(value); }

        public string Volume { get => Get(); set => Set(value); }
    }
}
