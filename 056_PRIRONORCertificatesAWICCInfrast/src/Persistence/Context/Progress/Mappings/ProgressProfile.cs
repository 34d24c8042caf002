/*
 * Maps stored article data to the article progress read model.
 */
using AutoMapper;

using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicTestLoad;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Progress.Mappings {
    public class ProgressProfile : Profile
    {
        public ProgressProfile() {
            RegisterReadModels();
        }

        private void RegisterReadModels() {
            
            // Conveyor numbers need an explicit map because the source member is named
            // ConveyorsNumber, which name matching would not find. TestLoadId is set explicitly,
            // with the same name on both sides.
            CreateMap<ArticleDataModel, ArticleProgressReadModel>()
                .ForMember(dest => dest.ConveyorNumbers, o => {
                    o.MapFrom(src => src.ConveyorsNumber);
                })
                .ForMember(dest => dest.TestLoadId, opt => {
                    opt.MapFrom(src => src.TestLoadId);
                });

        }
    }
}
