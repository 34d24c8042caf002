/*
 * Serializable record of a dimensioning head's identity fields, also used as the base of
 * AdditionalDeviceSpecificationData; SystemSpecificationData builds its AdditionalHeads list
 * through the static factory here.
 */
using System;

namespace PRIRONOR.Certificates.DIM.Models.Specification
{
    [Serializable]
    public class DeviceSpecificationData
    {
        public DeviceSpecificationData()
        {
        }

        public string ApprovalNumber { get; set; }

        public long? DeviceId { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        public static DeviceSpecificationData CreateDeviceSpecificationData(DimensioningHead device)
        {
            // A null head gives an empty record, so DeviceId, a long?, stays null there.
            if (device == null) return new DeviceSpecificationData();
            // DeviceId is read through the head's StoredDevice, not from the head itself.
            return new DeviceSpecificationData
            {
                ApprovalNumber = device.ApprovalNumber,
                SerialNumber = device.SerialNumber,
                Manufacturer = device.Manufacturer,
                Model = device.Model,
                DeviceId = device.StoredDevice.Id
            };
        }
    }
}
