/*
 * Serializable record of one additional device for a certificate specification. It adds an asset
 * number, a device type, a peripheral flag and an other-type description to the identity fields it
 * inherits from DeviceSpecificationData. The static factory copies all of these from an
 * AdditionalDevice.
 */
using PRIRONOR.Certificates.DIM.Models;
using System;

namespace PRIRONOR.Certificates.DIM.Models.Specification
{
    [Serializable]
    public class AdditionalDeviceSpecificationData : DeviceSpecificationData
    {
        public AdditionalDeviceSpecificationData()
        {
        }

        public string AssetNumber { get; set; }

        public AdditionalDeviceType DeviceType { get; set; }

        public bool IsPeripheral { get; set; }

        public string OtherTypeDescription { get; set; }

        public static AdditionalDeviceSpecificationData CreateAdditionalDeviceSpecificationData(AdditionalDevice device)
        {
            // A null device gives an empty record instead of null, so a list built by Select over
            // devices holds no null entries.
            if (device == null) return new AdditionalDeviceSpecificationData();
            return new AdditionalDeviceSpecificationData
            {
                ApprovalNumber = device.ApprovalNumber,
                SerialNumber = device.SerialNumber,
                Manufacturer = device.Manufacturer,
                Model = device.Model,
                DeviceId = device.DeviceId,
                DeviceType = device.Type.Value,
                OtherTypeDescription = device.OtherTypeDescription,
                IsPeripheral = device.IsPeripheral,
                AssetNumber = device.AssetNumber
            };
        }
    }
}
