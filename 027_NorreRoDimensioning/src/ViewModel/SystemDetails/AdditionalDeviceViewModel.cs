/*
 * Wraps an AdditionalDevice for editing and converts it back to a model. Two kinds of device are
 * kept apart by whether a device id is present. CreateAdditionalDevice picks a factory from
 * IsPeripheral, and each factory rejects a device of the wrong kind. ToModel uses the same id to
 * choose the matching model factory. The id also locks serial number, manufacturer and model
 * against editing, and the type label is read through a translation source fixed at construction.
 */
using System;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using System.Windows;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    using PRIRONOR.Certificates.Common.Utils;

    public class AdditionalDeviceViewModel : SystemComponentBaseViewModel
    {
        /// <summary>
        /// A device whose IsPeripheral disagrees with whether it has a DeviceId makes the chosen
        /// factory throw.
        /// </summary>
        public static AdditionalDeviceViewModel CreateAdditionalDevice(DimensioningBaseViewModel parentViewModel, AdditionalDevice device)
        {
            if(device.IsPeripheral)
                return CreatePerypherialDevice(parentViewModel, device);

            return CreateTechnicianDashboardDevice(parentViewModel, device);
        }

        public static AdditionalDeviceViewModel CreateNewPeripherialDevice(DimensioningBaseViewModel parentViewModel, AdditionalDeviceType deviceType)
        {
            // The nulls pick the constructor without an id, because null cannot convert to the
            // long id parameter, so the new device starts editable and blank.
            return new AdditionalDeviceViewModel(parentViewModel, deviceType, null, null, null, null, null);
        }

        public static AdditionalDeviceViewModel CreatePerypherialDevice(DimensioningBaseViewModel parentViewModel,
            AdditionalDevice device)
        {
            if (device.DeviceId.HasValue)
                throw new InvalidOperationException("Device must be created using CreateTechnicianDashboardDevice method");

            return new AdditionalDeviceViewModel(parentViewModel, device.Type.Value, device.SerialNumber,
                device.Manufacturer, device.Model, device.AssetNumber, device.OtherTypeDescription);
        }

        public static AdditionalDeviceViewModel CreateTechnicianDashboardDevice(DimensioningBaseViewModel parentViewModel,
            AdditionalDevice device)
        {
            if (!device.DeviceId.HasValue)
                throw new ArgumentException("Device must have DeviceId field set to non null value");

            // No other-type description is kept for these devices.
            return new AdditionalDeviceViewModel(parentViewModel, device.Type.Value, device.DeviceId.Value, device.SerialNumber,
                device.Manufacturer, device.Model, device.AssetNumber);
        }

        private AdditionalDeviceViewModel(DimensioningBaseViewModel parentViewModel, AdditionalDeviceType type, long deviceId,
            string serialNumber, string manufacturer, string model, string assetNumber) :
            base(parentViewModel, serialNumber, manufacturer, model, null)
        {
            this.deviceId = deviceId;
            AssetNumber = assetNumber;
            Type = type;
            // Without a parent, the lambda builds a fresh dictionary on every read. With a parent,
            // it reads the parent's Translations each time, so later changes there are seen.
            if (parentViewModel == null)
            {
                translations = () => new TranslationDictionary();
            }
            else
            {
                translations = () => parentViewModel.Translations;
            }            
        }

        private AdditionalDeviceViewModel(DimensioningBaseViewModel parentViewModel, AdditionalDeviceType type, string serialNumber,
            string manufacturer, string model, string assetNumber, string otherDeviceDescription) :
            base(parentViewModel, serialNumber, manufacturer, model, null)
        {
            Type = type;
            AssetNumber = assetNumber;
            OtherDeviceDescription = otherDeviceDescription;
            if (parentViewModel == null)
            {
                translations = () => new TranslationDictionary();
            }
            else
            {
                translations = () => parentViewModel.Translations;
            }
        }
        /// <summary>
        /// Clone uses this constructor and passes a null parent, so the copy reads translations
        /// from its own fresh dictionary. The chained constructor has no id parameter, so deviceId
        /// is copied afterwards; this is still construction, so the readonly field can be set.
        /// </summary>
        private AdditionalDeviceViewModel(AdditionalDeviceViewModel other) : this(null,other.Type, other.SerialNumber, other.Manufacturer, other.Model, other.AssetNumber, other.OtherDeviceDescription)
        {
            deviceId = other.deviceId;
        }

        public AdditionalDeviceType Type { get; }

        public string AssetNumber
        {
            get
            {
                return assetNumber;
            }
            set
            {
                assetNumber = value;
                RaisePropertyChanged(nameof(AssetNumber));
            }
        }

        public string OtherDeviceDescription
        {
            get
            {
                return otherDeviceDescription;
            }
            set
            {
                otherDeviceDescription = value;
                RaisePropertyChanged(nameof(OtherDeviceDescription));
            }
        }

        public string TypeTranslation => translations()[Type.ToString()];

        public Visibility OtherTypeDescriptionVisibility => Type == AdditionalDeviceType.Other ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// A device with an id keeps its serial number, manufacturer and model read-only; one
        /// without an id can edit them.
        /// </summary>
        public override bool IsSerialNumberEditable => !deviceId.HasValue;

        public override bool IsManufacturerEditable => !deviceId.HasValue;
        public override bool IsModelEditable => !deviceId.HasValue;

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            // TypeTranslation is computed on each read, so it is announced again for bound views
            // to show the new language.
            RaisePropertyChanged(nameof(TypeTranslation));
        }

        public override object Clone()
        {
            return new AdditionalDeviceViewModel(this);
        }

        public AdditionalDevice ToModel()
        {
            // The id decides the kind again, so a clone or an edited view model saves as the kind
            // it was created as. Only the peripheral form carries OtherDeviceDescription.
            if (deviceId.HasValue)
                return AdditionalDevice.CreateNewDevice(deviceId.Value, SerialNumber, Manufacturer, Model, AssetNumber, Type);
            return AdditionalDevice.CreatePeripheralDevice(SerialNumber, Manufacturer, Model, AssetNumber, OtherDeviceDescription, Type);
        }

        private readonly long? deviceId;
        private readonly Func<TranslationDictionary> translations;
        private string otherDeviceDescription;
        private string assetNumber;
    }
}
