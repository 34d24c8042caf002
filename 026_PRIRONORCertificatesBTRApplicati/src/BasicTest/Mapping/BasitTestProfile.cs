/*
 * An AutoMapper profile from any ITestLoad to TestLoadDto, where TestLoadValue becomes TestLoad,
 * UsedWeightIds becomes UsedWeights, and Cmv is mapped to Cmv explicitly.
 */
using AutoMapper;

using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Mapping
{
    public class BasitTestProfile : Profile
    {
        public BasitTestProfile()
        {
            CreateMap<ITestLoad, TestLoadDto>()
               .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoadValue))
               .ForMember(d => d.UsedWeights, o=> o.MapFrom(s => s.UsedWeightIds))
                .ForMember(d => d.Cmv, o=> o.MapFrom(s => s.Cmv));
        }
    }
}
