/*
 * Builds AutoMapper maps for dynamic test articles. A TestArticle's Name and Dimension parts are
 * lifted onto ArticleDto, belt characteristics copy by name, and a calibration's target and test
 * load are converted specially. The test load goes through the injected ITestLoadToDtoMapper
 * instead of an AutoMapper map.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic.Mapping
{
    public class DynamicArticlesMapProfile : Profile
    {
        public DynamicArticlesMapProfile(ITestLoadToDtoMapper weightItemsMapper)
        {
            CreateMap<TestArticle, ArticleDto>()
                .ForMember(t => t.ArticleName, cfg => cfg.MapFrom(s => s.Name))
                .ForMember(t => t.Length, cfg => cfg.MapFrom(s => s.Dimension.Length))
                .ForMember(t => t.Width, cfg => cfg.MapFrom(s => s.Dimension.Width))
                .ForMember(t => t.Height, cfg => cfg.MapFrom(s => s.Dimension.Height));

            CreateMap<BeltCharacteristics, BeltCharacteristicsDto>();

            // UseExternalScaleForCalibration is true only when CalibrationTarget equals
            // ExternalScale, and any other target gives false.
            CreateMap<TestArticleCalibration, ArticleCalibrationDto>()
                .ForMember(t => t.UseExternalScaleForCalibration,
                           cfg => cfg.MapFrom(s => s.CalibrationTarget == TestArticleCalibrationTarget.ExternalScale))
                .ForMember(x => x.TestLoad, cfg => cfg.MapFrom(s => weightItemsMapper.Map(s.TestLoad)));
        }
    }
}
