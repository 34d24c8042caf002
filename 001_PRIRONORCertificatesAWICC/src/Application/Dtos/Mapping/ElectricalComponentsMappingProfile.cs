/*
 * Declares AutoMapper maps from the electrical components model and from the Ipc, Rtc, Loadcell,
 * Motor and Terminal component groups to their DTOs, with every member matched by name.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping
{
    public class ElectricalComponentsMappingProfile : Profile
    {
        public ElectricalComponentsMappingProfile()
        {
            // AutoMapper uses the group maps below for any member of the model that has one of
            // those group types.
            CreateMap<ElectricalComponentsModel, ElectricalComponentsDto>();
            CreateMap<IpcElectricalComponents, IpcElectricalComponentsDto>();
            CreateMap<RtcElectricalComponents, RtcElectricalComponentsDto>();
            CreateMap<LoadcellElectricalComponents, LoadcellElectricalComponentsDto>();
            CreateMap<MotorElectricalComponents, MotorElectricalComponentsDto>();
            CreateMap<TerminalElectricalComponents, TerminalElectricalComponentsDto>();
        }
    }
}
