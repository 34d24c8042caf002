/*
 * Maps per-lane test data to status DTOs, going from lane to conveyor to article for dynamic tests
 * and from lane to conveyor to range for static ones. Collection members whose names differ are
 * wired explicitly, so each level's items are converted with the map for the next level down.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests;
using PRIRONOR.Certificates.AWICC.Domain.TestsData;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping
{
    public class TestStatusMappingProfile : Profile
    {
        public TestStatusMappingProfile()
        {
            CreateMap<LaneDynamicTests, DynamicLaneTestStatus>()
                .ForMember(t => t.Conveyors, o => o.MapFrom(s => s.ConveyorsTests));

            CreateMap<ConveyorDynamicTests, DynamicConveyorTestStatus>()
                .ForMember(t => t.ArticleTestStatuses, o => o.MapFrom(s => s.ArticleDynamicTests));
            // ArticleTestStatus and ArticleDynamicTests are mapped both ways. The conveyor map
            // uses the reverse line.
            CreateMap<ArticleTestStatus, ArticleDynamicTests>();
            CreateMap<ArticleDynamicTests, ArticleTestStatus>();


            CreateMap<LaneStaticTests, StaticLaneTestStatus>()
                .ForMember(t => t.Conveyors, o => o.MapFrom(s => s.ConveyorsTests));
            CreateMap<ConveyorStaticTests, StaticConveyorTestStatus>()
                .ForMember(t => t.RangeTestStatuses, o => o.MapFrom(s => s.RangesTests));
            CreateMap<RangeStaticTests, StaticRangeTestStatus>();

        }
    }
}
