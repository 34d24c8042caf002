/*
 * Default English texts for the additional test equipment screen. Init assigns every text through
 * its property setter, and each property's getter and setter hand the value to the base
 * Translation class through Get and Set. The attribute files the whole set under the "Common" and
 * "Equipment" pair, so other code reads these strings through the Translation base rather than
 * through literals.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment
{
    /// <summary>
    /// The two attribute arguments name the group this text set belongs to; changing them moves
    /// every string below to a different group.
    /// </summary>
    [TranslationAttribute("Common", "Equipment")]
    public class EquipmentTranslations : Translation
    {
        /// <summary>
        /// Runs the setters once to fill in the defaults, so any text missing here starts with no
        /// value even though its property exists.
        /// </summary>
        protected override void Init()
        {
            Title = "Additional Test Equipment";
            Tachometer = "Tachometer";
            AmbientThermometer = "Ambient Thermometer";
            SaveEquipmentForNextCertificate = "Save selected test equipment for next certificate";
            DefaultSorting = "Default sorting";
            // Some labels end with a colon and others do not; the punctuation is part of the
            // stored text.
            CertificateNumber = "Certificate number:";
            Description1 = "Descr. 1:";
            Description2 = "Descr. 2:";
            DueDate = "Due Date";
            IssuedDate = "Issued Date";
            BuretteEquipment = "Burette Equipment";
            Micrometer = "Micrometer";
            DigitalMultimeter = "Digital Multimeter";
            ResistorBox = "Resistor Box";
            Balance = "Balance";
            ReferenceBurette = "Reference Burette";
            GeneratorInterfaceTester = "Generator Interface Tester";
        }
        /// <summary>
        /// Every property repeats this pattern, so adding a text needs both a new property like
        /// this one and a matching assignment in Init.
        /// </summary>
        public string Title
        {
            get => Get();
            set => Set(value);
        }
        public string Tachometer
        {
            get => Get();
            set => Set(value);
        }
        public string AmbientThermometer
        {
            get => Get();
            set => Set(value);
        }
        public string SaveEquipmentForNextCertificate
        {
            get => Get();
            set => Set(value);
        }
        public string DefaultSorting
        {
            get => Get();
            set => Set(value);
        }
        public string CertificateNumber
        {
            get => Get();
            set => Set(value);
        }
        public string Description1
        {
            get => Get();
            set => Set(value);
        }
        public string Description2
        {
            get => Get();
            set => Set(value);
        }
        public string DueDate
        {
            get => Get();
            set => Set(value);
        }
        public string IssuedDate
        {
            get => Get();
            set => Set(value);
        }
        public string BuretteEquipment
        {
            get => Get();
            set => Set(value);
        }
        public string Micrometer
        {
            get => Get();
            set => Set(value);
        }
        public string DigitalMultimeter
        {
            get => Get();
            set => Set(value);
        }
        public string ResistorBox
        {
            get => Get();
            set => Set(value);
        }
        public string Balance
        {
            get => Get();
            set => Set(value);
        }
        public string ReferenceBurette
        {
            get => Get();
            set => Set(value);
        }
        public string GeneratorInterfaceTester
        {
            get => Get();
            set => Set(value);
        }
    }
}
