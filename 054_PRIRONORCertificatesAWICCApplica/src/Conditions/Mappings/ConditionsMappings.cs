/*
 * AutoMapper profile with three one-way maps matched by member name: the conditions DTO into a
 * candidate, and the ConditionEssence entity into both the DTO and the read model. No reverse maps
 * are set, so the opposite directions are not configured here.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetConditions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Mappings
{
    public class ConditionsMappings : Profile
    {
        public ConditionsMappings()
        {
            CreateMap<ConditionsDto, ConditionCandidate>();
            CreateMap<ConditionEssence, ConditionsDto>();
            CreateMap<ConditionEssence, ConditionsReadModel>();
        }
    }
}
