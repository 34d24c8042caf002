/*
 * Registers AutoMapper maps from the device domain types to their info DTOs. The device's Location
 * parts and each lane's PED entry and exit values are lifted onto flat members, while units,
 * conveyors and ranges copy by matching member names.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping
{
    public class DeviceDtoMapProfile : Profile
    {
        public DeviceDtoMapProfile()
        {
            // UnitsOfMeasure is mapped explicitly, and its value is converted with the
            // AwDeviceUnitsOfMeasure-to-DeviceUomInfo map registered below.
            CreateMap<AwDevice, AwDeviceInfo>()
                .ForMember(t => t.Room, c => c.MapFrom(s => s.Location.Room))
                .ForMember(t => t.Building, c => c.MapFrom(s => s.Location.Building))
                .ForMember(t => t.Floor, c => c.MapFrom(s => s.Location.Floor))
                .ForMember(t => t.UnitsOfMeasure, c => c.MapFrom(s => s.UnitsOfMeasure));

            CreateMap<AwDeviceUnitsOfMeasure, DeviceUomInfo>();

            CreateMap<AwDeviceLane, LaneInfo>()
                .ForMember(t => t.EntryPed, c => c.MapFrom(s => s.PED.Entry))
                .ForMember(t => t.ExitPed, c => c.MapFrom(s => s.PED.Exit));

            CreateMap<AwConveyor, ConveyorInfo>();

            CreateMap<ConveyorRange, RangeInfo>();
        }
    }
}
