/*
 * AutoMapper profile mapping a repeatability test model to RepeatabilityTestDto. The test load
 * goes through the injected ITestLoadToDtoMapper instead of an AutoMapper map, and the indications
 * come from the model's asynchronous GetIndications.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static.Mapping
{
    public class RepeatabilityMapProfile : Profile
    {
        /// <summary>
        /// The injected mapper is captured by the lambdas below, so it must be available when the
        /// profile is constructed.
        /// </summary>
        public RepeatabilityMapProfile(ITestLoadToDtoMapper weightItemsMapper)
        {
            CreateMap<RepeatabilityTestModel, RepeatabilityTestDto>()
                .ForMember(t => t.Id, cfg => cfg.MapFrom(s => s.Id))
                .ForMember(t => t.TestId, cfg => cfg.MapFrom(s => s.TestId))
                .ForMember(t => t.TestLoad, cfg => cfg.MapFrom(s => weightItemsMapper.Map(s.TestLoad)))
                .ForMember(t => t.StandardDeviation, cfg => cfg.MapFrom(s => s.StandardDeviation))
                .ForMember(t => t.Range, cfg => cfg.MapFrom(s => s.Range))
                .ForMember(t => t.Indications, cfg => cfg.MapFrom(s => s.GetIndications().GetAwaiter().GetResult()))
                ;
        }
    }
}
