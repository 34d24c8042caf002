/*
 * Holds the identification of one device (approval and serial numbers, manufacturer, model and id)
 * for a specification, with protected constructors so AdditionalDeviceSpecificationData can reuse
 * these fields.
 */
using System;

namespace NorreRo.Dimensioning.Model.Specification
{
	[Serializable]
	public class DeviceSpecificationData
	{
		public string ApprovalNumber { get; set; }

		public long? DeviceId { get; set; }

		public string Manufacturer { get; set; }

		public string Model { get; set; }

		public string SerialNumber { get; set; }

		protected DeviceSpecificationData(string approvalNumber, string serialNumber, string manufacturer, string model, long? deviceId)
		{
			DeviceId = deviceId;
			Model = model;
			Manufacturer = manufacturer;
			SerialNumber = serialNumber;
			ApprovalNumber = approvalNumber;
		}

		protected DeviceSpecificationData()
		{
		}

		public static DeviceSpecificationData CreateDeviceSpecificationData(DimensioningHead device)
		{
			// DeviceId is read from the head's StoredDevice, so StoredDevice must be set or this
			// call throws.
			return new DeviceSpecificationData(device.ApprovalNumber, device.SerialNumber, device.Manufacturer, device.Model, device.StoredDevice.Id);
		}
	}
}
