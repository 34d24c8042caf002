/*
 * Builds a DeviceLocationModel from a device's building, floor and room, and gives default for a
 * null device. The overload that fills an existing model always throws NotSupportedException.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Domain.DeviceLocation;
using PRIRONOR.TypeMapping;
using System;

namespace PRIRONOR.Certificates.Shared.Application.DeviceLocation.Mapping {
	public class ArmDeviceToDeviceLocationTypeMapper : ITypeMapper<Device, DeviceLocationModel> {
		public DeviceLocationModel Map(Device source) {
			if (source == null) {
				return default;
			}

			return new DeviceLocationModel(source.Building, source.Floor, source.Room);
		}

		public DeviceLocationModel Map(Device source, DeviceLocationModel initial) {
			throw new NotSupportedException();
		}
	}
}
