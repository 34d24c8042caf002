/*
 * Holds the display strings for the weighing-device selection screen: Init gives each of the
 * seventeen properties an English default, and every property reads and writes its text through
 * the base class's Get and Set instead of a field of its own.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.SelectWeighingDevices
{
    [Translation("Common", "WeighingDevicesSelection")]
    public class SelectWeighingDevicesTranslations :  Translation
    {
        /// <summary>
        /// The filter model uses DeviceTypeAllFilterOption as the label of its leading device-type
        /// entry, whose value is null, so that text names the option that filters by no particular
        /// type.
        /// </summary>
        protected override void Init()
        {
            Title = "Select Weighing Device(s)";
            CustomerNameFilter = "Customer Name";
            CustomerIdFilter = "Customer ID";
            DeviceTypeFilter = "Device Type";
            DeviceTypeAllFilterOption = "All";
            ManufacturerFilter = "Manufacturer";
            SerialNumberFilter = "Serial Number";
            DescriptionFilter = "Description";
            ModelFilter = "Model";
            SerialNumber = "Serial Number";
            Model = "Model";
            Manufacturer = "Manufacturer";
            Description = "Description";
            Building = "Building";
            Floor = "Floor";
            Room = "Room";
            LoadingMessage = "Loading customer's devices...";
        }

        /// <summary>
        /// Each property here only delegates to Get and Set. To add a string and keep the pattern,
        /// declare a property like these and assign its default in Init.
        /// </summary>
        public string Title { get => Get(); set => Set(value); }
        public string CustomerNameFilter { get => Get(); set => Set(value); }
        public string CustomerIdFilter { get => Get(); set => Set(value);}
        public string DeviceTypeFilter { get => Get(); set => Set(value); }
        public string DeviceTypeAllFilterOption { get => Get(); set => Set(value); }
        public string ManufacturerFilter {get =>Get(); set => Set(value); }
        public string SerialNumberFilter { get => Get(); set => Set(value); }
        public string DescriptionFilter { get => Get(); set => Set(value); }
        public string ModelFilter { get => Get(); set => Set(value); }
        public string SerialNumber { get => Get(); set => Set(value); }
        public string Model { get => Get(); set => Set(value); }
        public string Manufacturer {get =>Get(); set => Set(value); }
        public string Description { get => Get(); set => Set(value); }
        public string Building { get => Get(); set => Set(value); }
        public string Floor { get => Get(); set => Set(value); }
        public string Room { get => Get(); set => Set(value); }
        public string LoadingMessage { get => Get(); set => Set(value); }
    }
}
