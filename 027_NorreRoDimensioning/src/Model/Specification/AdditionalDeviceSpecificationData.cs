/*
 * Turns an additional device into a serializable record for a specification. The static factory
 * reads an AdditionalDevice and passes its values to the private constructor. That constructor
 * hands the shared identification fields to the DeviceSpecificationData base and keeps the type,
 * description, peripheral flag and asset number here.
 */
using System;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dimensioning.Model.Specification
{
	[Serializable]
	public class AdditionalDeviceSpecificationData : DeviceSpecificationData
	{
		public string AssetNumber { get; set; }

		public AdditionalDeviceType DeviceType { get; set; }

		public bool IsPerypheral { get; set; }

		public string OtherTypeDescription { get; set; }

		private AdditionalDeviceSpecificationData()
		{
		}

		private AdditionalDeviceSpecificationData(string approvalNumber, string serialNumber, string manufacturer, string model, long? deviceId, AdditionalDeviceType deviceType, string otherTypeDescription, bool isPerypheral, string assetNumber)
			: base(approvalNumber, serialNumber, manufacturer, model, deviceId)
		{
			IsPerypheral = isPerypheral;
			OtherTypeDescription = otherTypeDescription;
			DeviceType = deviceType;
			AssetNumber = assetNumber;
		}

		/// <summary>
		/// DeviceType comes from the source's Type.TranslationKey, so device.Type must not be null;
		/// every other value is copied as it is.
		/// </summary>
		public static AdditionalDeviceSpecificationData CreateAdditionalDeviceSpecificationData(AdditionalDevice device)
		{
			return new AdditionalDeviceSpecificationData(device.ApprovalNumber, device.SerialNumber, device.Manufacturer,
				device.Model, device.DeviceId, device.Type.TranslationKey, device.OtherTypeDescription, device.IsPerypheral, device.AssetNumber);
		}
	}
}
