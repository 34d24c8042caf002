/*
 * Supplies the test equipment screen's header and the captions for burette drive, digital
 * polarized sensor, burette and coulometer board equipment, each with an English default set in
 * Init and stored through the base Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Titrators.Screens.TestEquipment
{
    [Translation("CommonTitrator", "TestEquipment")]
    public class TestEquipmentScreenTranslations : Translation
    {
        protected override void Init()
        {
            Header = "Test Equipment";
            BuretteDrive = "Burette Drive Equipment";
            DSens = "Digital Polarized Sensor Equipment";
            Burette = "Burette Equipment";
            CoulometerBoard = "Coulometer Board";
        }

        public string Header { get => Get(); set => Set(value); }

        public string BuretteDrive { get => Get(); set => Set(value); }

        public string DSens { get => Get(); set => Set(value); }

        public string Burette { get => Get(); set => Set(value); }

        public string CoulometerBoard { get => Get(); set => Set(value); }
    }
}
