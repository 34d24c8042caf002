/*
 * Supplies the text for an electrical components screen as named string properties whose English
 * values are set in Init. Each property reads and writes through the base class's Get and Set,
 * with the property's own name as the key. So Init's assignments and later reads meet in the same
 * keyed store held by the base. Most fields come in threes: a label, a "required" message, and a
 * "too long" message with a {0} slot for a length limit. A few labels stand alone.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.ElectricalComponents
{
    /// <summary>
    /// The attribute tags this class with the group "Awicc" and the name "ElectricalComponents";
    /// editing either string changes how the class is tagged.
    /// </summary>
    [Translation("Awicc", "ElectricalComponents")]
    public class ElectricalComponentsTranslation : global::PRIRONOR.Translations.Translation
    {
        /// <summary>
        /// Every line here goes through a property setter, so each one calls Set with the text and
        /// the property's name. A property below with no matching line here gets no text from this
        /// method.
        /// </summary>
        protected override void Init()
        {
            // Assignment order inside Init does not matter, because each value is stored under its
            // own name rather than by position.
            Header = "Electrical Components";
            CollectDetailsFromDevice = "Collect Details From Device";
            SystemControlType = "System Control Type";
            Ipc = "IPC";
            RealTimeController = "Real Time Controller / Main Control Module";
            Terminal = "Terminal";
            Motor = "Weighing Motor and Controls";
            Loadcell = "Load Cell";
            JunctionBox = "Junction Box";
            NoControllersConnected = "No Controllers Connected";

            // From here most entries follow the label, Required, TooLong pattern. A new field that
            // needs validation text wants all three lines here plus a property for each below;
            // otherwise Init sets only part of the triple.
            Manufacturer = "Manufacturer";
            MotorManufacturer = "Motor Manufacturer";
            ManufacturerRequired = "Manufacturer is required";
            // The {0} is a composite-format slot. Passed to string.Format with a limit of 50, it
            // reads "Manufacturer name must be up to 50 characters". Any replacement text must
            // keep the {0} and add no stray braces, since string.Format throws FormatException on
            // unmatched braces.
            ManufacturerTooLong = "Manufacturer name must be up to {0} characters";

            Version = "Version";
            // VersionSlashRevision is its own key, separate from Version, so the two labels can
            // carry different text and each needs its own property.
            VersionSlashRevision = "Version/Revision";
            VersionRequired = "Version is required";
            VersionTooLong = "Version must be up to {0} characters";

            SoftwareVersion = "Software Version";
            SoftwareVersionRequired = "Software Version is required";
            SoftwareVersionTooLong = "Software Version must be up to {0} characters";

            Model = "Model";
            // MotorModel, like MotorManufacturer above, is a label with no Required or TooLong
            // companion; the Model messages are the only ones set for models.
            MotorModel = "Motor Model";
            ModelRequired = "Model is required";
            ModelTooLong = "Model must be up to {0} characters";

            SerialNo = "Serial Number";
            SerialNoRequired = "Serial Number is required";
            SerialNoTooLong = "Serial Number must be up to {0} characters";

            AssetNumber = "Asset Number";
            AssetNumberRequired = "Asset Number is required";
            AssetNumberTooLong = "Asset Number must be up to {0} characters";

            OperatingSystem = "Operating System";
            OperatingSystemRequired = "Operating System is required";
            OperatingSystemTooLong = "Operating System must be up to {0} characters";

            OperatingSystemRevision = "Operating System Revision";
            OperatingSystemRevisionRequired = "Operating System Revision is required";
            OperatingSystemRevisionTooLong = "Operating System Revision must be up to {0} characters";

            ApplicationSoftwareVersion = "Application Software Version";
            ApplicationSoftwareVersionRequired = "Application Software Version is required";
            ApplicationSoftwareVersionTooLong = "Application Software Version must be up to {0} characters";

            Type = "Type";
            TypeRequired = "Type is required";
            TypeTooLong = "Type must be up to {0} characters";

            // From here to the end of Init, the labels have no Required or TooLong companions.
            IoExtension = "I/O Extension";
            FimModule = "FIM Module";

            VFDManufacturer = "VFD Manufacturer";
            VFDModel = "VFD Model";

            FirmwareVersion = "Firmware Version";
        }

        /// <summary>
        /// Each property is a pass-through: the getter returns Get for its name and the setter
        /// hands the value to Set under that name. Because nameof ties the key to the identifier,
        /// renaming a property also renames its key, so text stored under the old name is no longer
        /// reached.
        /// </summary>
        public string Header { get => Get(nameof(Header)); set => Set(value, nameof(Header)); }
        
        /// <summary>
        /// The properties are declared in a different order from Init; since every lookup is by
        /// name, their order can change freely.
        /// </summary>
        public string Model { get => Get(nameof(Model)); set => Set(value, nameof(Model)); }

        public string Manufacturer { get => Get(nameof(Manufacturer)); set => Set(value, nameof(Manufacturer)); }

        public string CollectDetailsFromDevice { get => Get(nameof(CollectDetailsFromDevice)); set => Set(value, nameof(CollectDetailsFromDevice)); }

        public string SystemControlType { get => Get(nameof(SystemControlType)); set => Set(value, nameof(SystemControlType)); }

        public string Ipc { get => Get(nameof(Ipc)); set => Set(value, nameof(Ipc)); }

        public string RealTimeController { get => Get(nameof(RealTimeController)); set => Set(value, nameof(RealTimeController)); }

        public string Terminal { get => Get(nameof(Terminal)); set => Set(value, nameof(Terminal)); }

        public string Motor { get => Get(nameof(Motor)); set => Set(value, nameof(Motor)); }

        public string Loadcell { get => Get(nameof(Loadcell)); set => Set(value, nameof(Loadcell)); }

        public string JunctionBox { get => Get(nameof(JunctionBox)); set => Set(value, nameof(JunctionBox)); }

        public string NoControllersConnected { get => Get(nameof(NoControllersConnected)); set => Set(value, nameof(NoControllersConnected)); }

        public string MotorManufacturer { get => Get(nameof(MotorManufacturer)); set => Set(value, nameof(MotorManufacturer)); }

        public string ManufacturerRequired { get => Get(nameof(ManufacturerRequired)); set => Set(value, nameof(ManufacturerRequired)); }

        /// <summary>
        /// Like every TooLong property here, this returns the text with {0} still in it; the caller
        /// has to supply the limit when formatting.
        /// </summary>
        public string ManufacturerTooLong { get => Get(nameof(ManufacturerTooLong)); set => Set(value, nameof(ManufacturerTooLong)); }

        public string Version { get => Get(nameof(Version)); set => Set(value, nameof(Version)); }

        public string VersionSlashRevision { get => Get(nameof(VersionSlashRevision)); set => Set(value, nameof(VersionSlashRevision)); }

        public string VersionRequired { get => Get(nameof(VersionRequired)); set => Set(value, nameof(VersionRequired)); }

        public string VersionTooLong { get => Get(nameof(VersionTooLong)); set => Set(value, nameof(VersionTooLong)); }

        public string SoftwareVersion { get => Get(nameof(SoftwareVersion)); set => Set(value, nameof(SoftwareVersion)); }

        public string SoftwareVersionRequired { get => Get(nameof(SoftwareVersionRequired)); set => Set(value, nameof(SoftwareVersionRequired)); }

        public string SoftwareVersionTooLong { get => Get(nameof(SoftwareVersionTooLong)); set => Set(value, nameof(SoftwareVersionTooLong)); }

        public string MotorModel { get => Get(nameof(MotorModel)); set => Set(value, nameof(MotorModel)); }

        public string ModelRequired { get => Get(nameof(ModelRequired)); set => Set(value, nameof(ModelRequired)); }

        public string ModelTooLong { get => Get(nameof(ModelTooLong)); set => Set(value, nameof(ModelTooLong)); }

        public string SerialNo { get => Get(nameof(SerialNo)); set => Set(value, nameof(SerialNo)); }

        public string SerialNoRequired { get => Get(nameof(SerialNoRequired)); set => Set(value, nameof(SerialNoRequired)); }

        public string SerialNoTooLong { get => Get(nameof(SerialNoTooLong)); set => Set(value, nameof(SerialNoTooLong)); }

        public string AssetNumber { get => Get(nameof(AssetNumber)); set => Set(value, nameof(AssetNumber)); }

        public string AssetNumberRequired { get => Get(nameof(AssetNumberRequired)); set => Set(value, nameof(AssetNumberRequired)); }

        public string AssetNumberTooLong { get => Get(nameof(AssetNumberTooLong)); set => Set(value, nameof(AssetNumberTooLong)); }

        public string OperatingSystem { get => Get(nameof(OperatingSystem)); set => Set(value, nameof(OperatingSystem)); }

        public string OperatingSystemRequired { get => Get(nameof(OperatingSystemRequired)); set => Set(value, nameof(OperatingSystemRequired)); }

        public string OperatingSystemTooLong { get => Get(nameof(OperatingSystemTooLong)); set => Set(value, nameof(OperatingSystemTooLong)); }

        public string OperatingSystemRevision { get => Get(nameof(OperatingSystemRevision)); set => Set(value, nameof(OperatingSystemRevision)); }

        public string OperatingSystemRevisionRequired { get => Get(nameof(OperatingSystemRevisionRequired)); set => Set(value, nameof(OperatingSystemRevisionRequired)); }

        public string OperatingSystemRevisionTooLong { get => Get(nameof(OperatingSystemRevisionTooLong)); set => Set(value, nameof(OperatingSystemRevisionTooLong)); }

        public string ApplicationSoftwareVersion { get => Get(nameof(ApplicationSoftwareVersion)); set => Set(value, nameof(ApplicationSoftwareVersion)); }

        public string ApplicationSoftwareVersionRequired { get => Get(nameof(ApplicationSoftwareVersionRequired)); set => Set(value, nameof(ApplicationSoftwareVersionRequired)); }

        public string ApplicationSoftwareVersionTooLong { get => Get(nameof(ApplicationSoftwareVersionTooLong)); set => Set(value, nameof(ApplicationSoftwareVersionTooLong)); }

        /// <summary>
        /// Inside this class, the simple names Type, Version and OperatingSystem resolve to these
        /// string properties, not to the System types of the same names. Code added here that needs
        /// those types must qualify them, e.g. System.Type.
        /// </summary>
        public string Type { get => Get(nameof(Type)); set => Set(value, nameof(Type)); }

        public string TypeRequired { get => Get(nameof(TypeRequired)); set => Set(value, nameof(TypeRequired)); }

        public string TypeTooLong { get => Get(nameof(TypeTooLong)); set => Set(value, nameof(TypeTooLong)); }

        public string IoExtension { get => Get(nameof(IoExtension)); set => Set(value, nameof(IoExtension)); }

        public string FimModule { get => Get(nameof(FimModule)); set => Set(value, nameof(FimModule)); }

        public string VFDManufacturer { get => Get(nameof(VFDManufacturer)); set => Set(value, nameof(VFDManufacturer)); }

        public string VFDModel { get => Get(nameof(VFDModel)); set => Set(value, nameof(VFDModel)); }

        /// <summary>
        /// A new entry needs both a property here and a matching assignment in Init to get its text
        /// from this class.
        /// </summary>
        public string FirmwareVersion { get => Get(nameof(FirmwareVersion)); set => Set(value, nameof(FirmwareVersion)); }
    }
}
