/*
 * Models an extra device recorded on a certificate, built only through three static factories that
 * all feed one private constructor. New devices carry a known device id and are not peripheral.
 * Peripheral devices have no id, are flagged peripheral and keep a free-text type description.
 * Restored devices copy id, serial number, model and manufacturer from a stored Device. Every
 * factory leaves the approval number null, and the type enum is always wrapped in a translatable
 * item.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.DataModels;

namespace NorreRo.Dimensioning.Model
{
    public class AdditionalDevice
    {
        public static AdditionalDevice CreateNewDevice(long deviceId, string serialNumber, string manufacturer, string model, string assetNumber, AdditionalDeviceType type)
        {
            // The constructor takes model before manufacturer, the reverse of this factory's
            // parameter order, so the arguments are swapped here to match it.
            return new AdditionalDevice(deviceId, null, serialNumber, model, manufacturer, type, null, false, assetNumber);
        }

        public static AdditionalDevice CreatePerypherialDevice(string serialNumber, string manufacturer, string model, string assetNumber, string otherTypeDescription, AdditionalDeviceType type)
        {
            // A peripheral has no device id; the free-text description is the only place a type
            // outside the enum can be recorded.
            return new AdditionalDevice(null, null, serialNumber, model, manufacturer, type, otherTypeDescription, true, assetNumber);
        }

        public static AdditionalDevice RestoreAdditionalDeviceFromSpecData(Device device, string assetNumber, AdditionalDeviceType type)
        {
            // The given device must not be null; its manufacturer and model are read from the
            // stored record rather than passed in.
            return new AdditionalDevice(device.Id, null, device.SerialNumber, device.ModelName, device.Manufacturer, type, null, false, assetNumber);
        }

        /// <summary>
        /// Leaves every property at its default value.
        /// </summary>
        private AdditionalDevice()
        {
            
        }

        private AdditionalDevice(long? deviceId, string approvalNumber, string serialNumber, string model, string manufacturer, AdditionalDeviceType type, string otherTypeDescription, bool isPerypheral, string assetNumber)
        {
            DeviceId = deviceId;
            ApprovalNumber = approvalNumber;
            SerialNumber = serialNumber;
            Model = model;
            Manufacturer = manufacturer;
            // Stores the type wrapped for translation, so readers get the enum through this item.
            Type = GenericTranslatableItem<AdditionalDeviceType>.Create(type);
            OtherTypeDescription = otherTypeDescription;
            IsPerypheral = isPerypheral;
            AssetNumber = assetNumber;
        }

        public string ApprovalNumber { get; set; }

        public string AssetNumber { get; set; }

        public long? DeviceId { get; set; }

        public bool IsPerypheral { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string OtherTypeDescription { get; set; }

        public string SerialNumber { get; set; }

        public GenericTranslatableItem<AdditionalDeviceType> Type { get; set; }
    }
}
