/*
 * Turns a device record from the Arm service into a DeviceLocationModel by copying Building, Floor
 * and Room and passing null as the fourth constructor argument. It also registers AutoMapper maps
 * that link the location model with the Arm device, the location-set event and the command's
 * location candidate.
 */
using System;
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Domain.DeviceLocation;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.DeviceLocation.Mapping
{
    public class ArmDeviceToDeviceLocationTypeMapper : ITypeMapper<PRIRONOR.Certificates.Common.ArmService.Device, DeviceLocationModel>
    {
        public DeviceLocationModel Map(PRIRONOR.Certificates.Common.ArmService.Device source)
        {
            // A null source gives a null model rather than an exception.
            if (source == null)
                return null;

            return new DeviceLocationModel(source.Building, source.Floor, source.Room, null);
        }

        /// <summary>
        /// Only the single-argument Map can be used, because mapping onto an existing model throws
        /// NotSupportedException.
        /// </summary>
        public DeviceLocationModel Map(PRIRONOR.Certificates.Common.ArmService.Device source, DeviceLocationModel initial)
        {
            throw new NotSupportedException();
        }
    }

    public class DeviceLocationMappingProfile : Profile
    {
        public DeviceLocationMappingProfile()
        {
            // ConstructUsing repeats the hand-written construction from the Arm device, so a
            // change to one should be mirrored in the other.
            CreateMap<Device, DeviceLocationModel>()
                .ConstructUsing(src => new DeviceLocationModel(src.Building, src.Floor, src.Room, null));

            // These two maps rely on AutoMapper's matching of member names between the source and
            // target types.
            CreateMap<DeviceLocationModel, DeviceLocationSetEvent>();
            CreateMap<DeviceLocationCandidate, DeviceLocationModel>();
        }
    }
}
