/*
 * Registers an AutoMapper map from any ITestLoad to TestLoadDto. It sends TestLoadValue to
 * TestLoad, Cmv to Cmv, and UsedWeightIds to UsedWeights, with the last two converted by whatever
 * maps AutoMapper holds for their types.
 */
using AutoMapper;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.ValueMap;

namespace PRIRONOR.Certificates.EP.Application.Common.Mapping {
    public class TestLoadMappingProfile : Profile {
        public TestLoadMappingProfile() {
            CreateMap<ITestLoad, TestLoadDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoadValue))
                .ForMember(d => d.Cmv, o => o.MapFrom(s => s.Cmv))
                .ForMember(d => d.UsedWeights, o => o.MapFrom(s => s.UsedWeightIds));
        }
    }
}
