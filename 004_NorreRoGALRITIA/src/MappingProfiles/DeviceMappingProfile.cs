/*
 * Maps an ARM-service Device to a GALRITIADevice. The source device goes into StoredDevice and
 * Model comes from ModelName. A non-null ProposedSerialNumber is used instead of the stored
 * SerialNumber.
 */
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.GALRITIA.Models;
using Device = PRIRONOR.Certificates.Common.ArmService.Device;

namespace NorreRo.GALRITIA.MappingProfiles
{
    public class DeviceMappingProfile : Profile
    {
        public DeviceMappingProfile()
        {
            CreateMap<Device, GALRITIADevice>()
                .ForMember(dest => dest.StoredDevice, opt =>
                {
                    opt.MapFrom(src => src);
                })
                .ForMember(dest => dest.Model, opt =>
                {
                    opt.MapFrom(src => src.ModelName);
                })
                .ForMember(dest => dest.SerialNumber, opt =>
                {
                    // The fallback happens only on null, so an empty proposed serial still wins.
                    opt.MapFrom((src, dest) => src.ProposedSerialNumber ?? src.SerialNumber);
                })
                ;
        }
    }
}
