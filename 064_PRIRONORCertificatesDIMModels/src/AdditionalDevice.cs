/*
 * Builds records of extra devices attached to a dimensioning system: new devices with an id,
 * peripherals without one, or devices restored from a stored device record. Every factory funnels
 * into the full constructor, which wraps the device type in a translatable item and leaves
 * ApprovalNumber null.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    public class AdditionalDevice
    {
        public AdditionalDevice()
        {
        }

        /// <summary>
        /// Takes model before manufacturer, while the factories take manufacturer before model, so
        /// keep the argument order straight when adding a caller.
        /// </summary>
        public AdditionalDevice(long? deviceId, 
                                string approvalNumber, 
                                string serialNumber, 
                                string model, 
                                string manufacturer, 
                                AdditionalDeviceType type,
                                string otherTypeDescription,
                                bool isPeripheral, 
                                string assetNumber)
        {
            DeviceId = deviceId;
            ApprovalNumber = approvalNumber;
            SerialNumber = serialNumber;
            Model = model;
            Manufacturer = manufacturer;
            Type = GenericTranslatableItem<AdditionalDeviceType>.Create(type);
            OtherTypeDescription = otherTypeDescription;
            IsPeripheral = isPeripheral;
            AssetNumber = assetNumber;
        }

        public string ApprovalNumber { get; set; }
        public string AssetNumber { get; set; }
        public long? DeviceId { get; set; }
        public bool IsPeripheral { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string OtherTypeDescription { get; set; }
        public string SerialNumber { get; set; }
        public GenericTranslatableItem<AdditionalDeviceType> Type { get; set; }

        public static AdditionalDevice CreateNewDevice(long deviceId, string serialNumber, string manufacturer, string model, string assetNumber, AdditionalDeviceType type)
        {
            // A new device keeps its given id, has no approval number or other-type description,
            // and is not flagged as peripheral.
            return new AdditionalDevice(deviceId, null, serialNumber, model, manufacturer, type, null, false, assetNumber);
        }

        public static AdditionalDevice CreatePeripheralDevice(string serialNumber, string manufacturer, string model, string assetNumber, string otherTypeDescription, AdditionalDeviceType type)
        {
            // Peripherals carry no device id, and this is the only factory that keeps an
            // other-type description and sets IsPeripheral to true.
            return new AdditionalDevice(null, null, serialNumber, model, manufacturer, type, otherTypeDescription, true, assetNumber);
        }

        public static AdditionalDevice RestoreAdditionalDeviceFromSpecData(Device device, string assetNumber, AdditionalDeviceType type)
        {
            // Copies the id, serial number, model name and manufacturer from the stored device,
            // while the asset number and type come from the caller.
            return new AdditionalDevice(device.Id, null, device.SerialNumber, device.ModelName, device.Manufacturer, type, null, false, assetNumber);
        }
    }
}
