/*
 * AutoMapper profile that maps sensitivity-adjustment read models into the DTO and turns the DTO
 * into two candidate types.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Mappings
{
    public sealed class SensitivityAdjustingMappings : Profile
    {
        public SensitivityAdjustingMappings()
        {
            CreateMap<SensitivityAdjustmentReadModel, SensitivityAdjustingDto>();
            CreateMap<SensitivityAdjustingDto, SensitivityAdjustmentCandidate>();
            // The whole DTO, not one of its members, is the source for Adjustment, so AutoMapper
            // converts it with the map configured for the DTO and Adjustment's type.
            CreateMap<SensitivityAdjustingDto, SensitivityAdjustingCandidate>()
                .ForMember(d => d.Adjustment, o => o.MapFrom(s => s));
        }
    }
}
