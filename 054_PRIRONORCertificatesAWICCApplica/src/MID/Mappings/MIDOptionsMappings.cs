/*
 * Registers AutoMapper maps that turn a MIDOptions aggregate into MIDOptionsDto by member name,
 * flattening named domain values to their Name strings; the verification and software maps also
 * run in reverse, while the conformity map only goes from domain to DTO.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Entities;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Mappings
{
    public class MIDOptionsMappings : Profile
    {
        public MIDOptionsMappings()
        {
            // Lets AutoMapper build a VerificationsResult from a plain string by placing the
            // string in Name, so a string "Passed" becomes a result named "Passed".
            CreateMap<string, VerificationsResult>()
                .ForMember(d => d.Name, opt => { opt.MapFrom(s => s); });

            // No members are configured, so Conformity, Verifications and Software are matched by
            // name and converted through the maps below.
            CreateMap<MIDOptions, MIDOptionsDto>();

            CreateMap<MIDOptionsConformity, MiDConformityDto>()
                .ForMember(d => d.Frequency, o => o.MapFrom(s => s.Frequency.Name))
                .ForMember(d => d.TemperatureLimit, o => o.MapFrom(s => s.TemperatureLimit.Name))
                .ForMember(d => d.PowerSupply, o => o.MapFrom(s => s.PowerSupply.Name))
                .ForMember(d => d.WeighCell, o => o.MapFrom(s => s.WeighCell))
                .ForMember(d => d.MIDType, o => o.MapFrom(s => s.MIDType))
                .ForMember(d => d.ApprovalNumber, o => o.MapFrom(s => s.ApprovalNumber.Name));


            // ReverseMap also registers the DTO-to-domain direction for these members, so this map
            // is used when writing a DTO back into MidOptionsVerifications.
            CreateMap<MidOptionsVerifications, MIDOptionsVerificationsDto>()
                .ForMember(d => d.BeltSpeedOk, o => o.MapFrom(s => s.BeltSpeedOk.Name))
                .ForMember(d => d.OverloadTest, o => o.MapFrom(s => s.OverloadTest.Name))
                .ForMember(d => d.PlatformDimensionOk, o => o.MapFrom(s => s.PlatformDimensionOk.Name))
                .ForMember(d => d.AutomaticZeroSetting, o => o.MapFrom(s => s.AutomaticZeroSetting.Name))
                .ForMember(d => d.InitialZeroSetting, o => o.MapFrom(s => s.InitialZeroSetting.Name))
                .ForMember(d => d.SemiAutomaticZeroSetting, o => o.MapFrom(s => s.SemiAutomaticZeroSetting.Name))
                .ReverseMap();

            CreateMap<MIDOptionsSoftware, MIDSoftwareDto>().ReverseMap();
        }
    }
}
