/*
 * AutoMapper maps that construct a DeviceLocationModel from a device's building, floor and room.
 * They also map that model to DeviceLocationSetEvent, and a SetDeviceLocationCommand to the model,
 * by member name.
 */
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Commands;
using PRIRONOR.Certificates.Shared.Domain.DeviceLocation;

namespace PRIRONOR.Certificates.Shared.Application.DeviceLocation.Mapping {
	public class DeviceLocationMappingProfile : Profile {
		public DeviceLocationMappingProfile() {
			CreateMap<Device, DeviceLocationModel>()
				.ConstructUsing(src => new(src.Building, src.Floor, src.Room));

			CreateMap<DeviceLocationModel, DeviceLocationSetEvent>();

			CreateMap<SetDeviceLocationCommand, DeviceLocationModel>();
		}
	}
}
