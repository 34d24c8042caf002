/*
 * Sets up AutoMapper maps from the sensitivity test model to a storage event, a full DTO and a
 * lookup DTO. The two DTO maps share TestId, IsFinished and Result. Both take TestSource from the
 * point's Source. Only the full DTO also copies the point itself.
 */
using AutoMapper;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Storage.Application.Sensitivity.Events;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;

namespace PRIRONOR.Certificates.EP.Application.Sensitivity.Mapping
{
    public class SensitivityMappingProfile : Profile
    {
        public SensitivityMappingProfile()
        {
            CreateMap<SensitivityTestModel, SensitivityTestSetEvent>()
                .ForMember(d => d.Test, o => o.MapFrom(s => s));
            CreateMap<SensitivityTestModel, SensitivityTestDto>()
                .ForMember(d => d.TestId, o => o.MapFrom(s => s.TestId))
                .ForMember(d => d.IsFinished, o => o.MapFrom(s => s.IsFinished))
                .ForMember(d => d.Result, o => o.MapFrom(s => s.Result))
                .ForMember(d => d.TestSource, o => o.MapFrom(s => s.Point.Source))
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point));
            CreateMap<SensitivityTestModel, SensitivityTestLookupDto>()
                .ForMember(d => d.TestId, o => o.MapFrom(s => s.TestId))
                .ForMember(d => d.IsFinished, o => o.MapFrom(s => s.IsFinished))
                .ForMember(d => d.Result, o => o.MapFrom(s => s.Result))
                .ForMember(d => d.TestSource, o => o.MapFrom(s => s.Point.Source));
        }
    }
}
