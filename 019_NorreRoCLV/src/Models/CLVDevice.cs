/*
 * Adds inspection details to the common weighing-device model: approval and serial numbers for the
 * platform, the secondary unit and the indicator, nullable classifications that stay null until
 * chosen, and a flag derived from DeviceType.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models
{
	[Serializable]
	public class CLVDevice : CertificateWeighingDevice
	{
		public CLVDevice() {}

		public CLVDevice(Device device) : base(device) {}

		public string PlatformApprovalNumber { get; set; }

		public TypeOfInspection? TypeOfInspection { get; set; }

		public InstallType? InstallType { get; set; }

		public DeviceType? DeviceType { get; set; }

		public DeviceSubType? DeviceSubType { get; set; }

		public ProductTypeCodes? ProductTypeCode { get; set; }

		public string GeoCode { get; set; }

		public string ApprovalNumber { get; set; }

		public string SecondaryApprovalNumber { get; set; }

		public string SecondarySerialNumber { get; set; }

		public string IndicatorSerialNumber { get; set; }

		public string IndicatorModelNumber { get; set; }

		public string IndicatorApprovalNumber { get; set; }

		/// <summary>
		/// True only when DeviceType is set to VehicleScales_9. The empty setter makes this
		/// property read/write, which XmlSerializer needs in order to write it out; any value read
		/// back is dropped, so the flag always follows DeviceType.
		/// </summary>
		public bool IsVehicleDevice
		{
			get
			{
				return DeviceType.HasValue && DeviceType.Value == Models.DeviceType.VehicleScales_9;
			}
			set
			{
				// NoOp
			}
		}
	}
}
