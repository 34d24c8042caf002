/*
 * Registers AutoMapper maps between dynamic test load domain objects, persistence data models and
 * read models. The constructor registers the read-model maps first, then the write-model maps.
 * CertificateDataModel acts as a container. A domain definition or a remarks object is wrapped
 * into it by filling one member and ignoring the rest, and unwrapped by a converter that returns
 * the nested member. Nested members such as the Articles collections reuse the element maps
 * registered in the same profile.
 */
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicTestLoad;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicTestLoad.Mappings
{
    public class DynamicTestLoadProfile : Profile
    {
        public DynamicTestLoadProfile()
        {
            RegisterReadModels();
            RegisterWriteModels();
        }

        private void RegisterWriteModels()
        {
            // This is a profile-wide setting, so a null source collection stays null in the
            // destination instead of becoming an empty collection.
            AllowNullCollections = true;
            // Most members share names. The explicit entries rename Id to TestLoadId and Conveyors
            // to ConveyorsNumber, and read the source's NominalGrossweight spelling. ReverseMap
            // also registers the opposite direction, from ArticleDataModel to Article.
            CreateMap<Article, ArticleDataModel>()
                .ForMember(dest => dest.TestLoadId,
                    c => c.MapFrom(x => x.Id))
                .ForMember(dest => dest.Name,
                    c => c.MapFrom(x => x.Name))
                .ForMember(dest => dest.NominalNetWeight,
                    c => c.MapFrom(x => x.NominalNetWeight))
                .ForMember(dest => dest.NominalGrossWeight,
                    c => c.MapFrom(x => x.NominalGrossweight))
                .ForMember(dest => dest.NominalTareWeight,
                    c => c.MapFrom(x => x.NominalTareWeight))
                .ForMember(dest => dest.RequiresEccentricityCalibration,
                    c => c.MapFrom(x => x.RequiresEccentricityCalibration))
                .ForMember(dest => dest.TargetThroughput,
                    c => c.MapFrom(x => x.TargetThroughput))
                .ForMember(dest => dest.Speed,
                    c => c.MapFrom(x => x.Speed))
                .ForMember(dest => dest.CorrectionFactor,
                    c => c.MapFrom(x => x.CorrectionFactor))
                .ForMember(dest => dest.Length,
                    c => c.MapFrom(x => x.Length))
                .ForMember(dest => dest.Width,
                    c => c.MapFrom(x => x.Width))
                .ForMember(dest => dest.ImageBytes,
                    c => c.MapFrom(x => x.ImageBytes))
                .ForMember(dest => dest.Height,
                    c => c.MapFrom(x => x.Height))
                .ForMember(dest => dest.PercentOfDeviceCapacity,
                    c => c.MapFrom(x => x.PercentOfDeviceCapacity))
                .ForMember(dest => dest.ConveyorsNumber,
                    c => c.MapFrom(src => src.Conveyors))
                .ReverseMap();


            // These maps have no member configuration, so only members whose names match are
            // filled.
            CreateMap<ConveyorDataModel, ConveyorCandidate>();
            CreateMap<ArticleDataModel, ArticleCandidate>();

            // Only the DynamicTestLoadDefinition member is written. All others are ignored, so
            // mapping onto an existing certificate leaves its other data untouched, and a new
            // certificate keeps default values elsewhere.
            CreateMap<DynamicTestLoadDefinition, CertificateDataModel>()
                .ForMember(dest => dest.DynamicTestLoadDefinition,
                    opt => opt.MapFrom(c => c))
                .ForAllOtherMembers(x => x.Ignore());
            // The converter replaces member-by-member mapping. The result is the certificate's own
            // nested definition object, or null when it holds none.
            CreateMap<CertificateDataModel, DynamicTestLoadDefinitionDataModel>()
                .ForMember(dest => dest.CalibratedTestLoads,
                    opt => opt.MapFrom(src => src.DynamicReproducibilityTests.Select(c => c.TestId.ArticleId)))
                .ConvertUsing(c => c.DynamicTestLoadDefinition);
            // Articles is mapped element by element through the Article/ArticleDataModel maps
            // registered above, in both directions.
            CreateMap<DynamicTestLoadDefinitionDataModel, DynamicTestLoadDefinition>()
                .ForMember(dest => dest.Articles,
                    opt => opt.MapFrom(src => src.Articles))
                .ReverseMap();

            // This unwraps the remarks the same way: the certificate's nested object is returned
            // as-is.
            CreateMap<CertificateDataModel, ArticleCertificateRemarksDataModel>()
                .ConvertUsing(src => src.ArticleCertificateRemarks);

            // This mirrors the definition wrapping above: only ArticleCertificateRemarks is set,
            // and every other certificate member is ignored.
            CreateMap<ArticleCertificateRemarks, CertificateDataModel>()
                .ForMember(dest => dest.ArticleCertificateRemarks,
                    opt => opt.MapFrom(src => src))
                .ForAllOtherMembers(x => x.Ignore());

            // The Reason object is flattened to its Name string for storage.
            CreateMap<ArticleCertificateRemarks, ArticleCertificateRemarksDataModel>()
                .ForMember(src => src.Reason, opt => opt.MapFrom(dest => dest.Reason.Name))
                .ReverseMap();

            // This builds a reason object from a plain string by putting the whole string into
            // Name, so "abc" becomes a reason with Name "abc".
            CreateMap<string, NoEccentricityTestReason>()
                .ForMember(src => src.Name, opt => opt.MapFrom(src => src));
        }

        private void RegisterReadModels()
        {
            // FinestDValue is flattened from FinestRange.DValue. AutoMapper's expression mapping
            // yields the default value instead of throwing when FinestRange is null.
            CreateMap<DeviceSettingsReadModel, DeviceSettingsCandidate>()
                .ForMember(dest => dest.FinestDValue,
                    c => c.MapFrom(x => x.FinestRange.DValue));

            // The only renamed member is ConveyorsNumber, which becomes Conveyors. Unlisted
            // members are filled by name convention.
            CreateMap<ArticleDataModel, ArticleReadModel>()
                .ForMember(dest => dest.Name,
                    s => s.MapFrom(src => src.Name))
                .ForMember(dest => dest.NominalNetWeight,
                    s => s.MapFrom(src => src.NominalNetWeight))
                .ForMember(dest => dest.NominalTareWeight,
                    s => s.MapFrom(src => src.NominalTareWeight))
                .ForMember(dest => dest.Height,
                    s => s.MapFrom(src => src.Height))
                .ForMember(dest => dest.Speed,
                    s => s.MapFrom(src => src.Speed))
                .ForMember(dest => dest.Length,
                    s => s.MapFrom(src => src.Length))
                .ForMember(dest => dest.Conveyors,
                    s => s.MapFrom(src => src.ConveyorsNumber))
                .ForMember(dest => dest.PercentOfDeviceCapacity,
                    s => s.MapFrom(src => src.PercentOfDeviceCapacity))
                .ForMember(dest => dest.NominalGrossWeight,
                    s => s.MapFrom(src => src.NominalGrossWeight));

            CreateMap<ArticleDataModel, ArticleReferenceWeightReadModel>();
            // Articles goes through the ArticleDataModel/ArticleReadModel maps, and ReverseMap
            // allows building a definition back from the read model.
            CreateMap<DynamicTestLoadDefinition, DynamicTestLoadDefinitionReadModel>()
                .ForMember(dest => dest.Articles,
                    opt => opt.MapFrom(src => src.Articles))
                .ReverseMap();

            // Conveyors becomes ConveyorNumbers. TestLoadId is copied under the same name.
            CreateMap<ArticleReadModel, ArticleProgressReadModel>()
                .ForMember(dest => dest.ConveyorNumbers,
                    opt => opt.MapFrom(src => src.Conveyors))
                .ForMember(dest => dest.TestLoadId,
                    opt => opt.MapFrom(src => src.TestLoadId));

            // The domain Id becomes TestLoadId, and the reverse map carries TestLoadId back into
            // Id.
            CreateMap<Article, ArticleReadModel>()
                .ForMember(dest => dest.TestLoadId,
                    opt => opt.MapFrom(src => src.Id))
                .ReverseMap();

            // This map is one-way only. WeightIds is copied and Id becomes TestLoadId.
            CreateMap<Article, ArticleReferenceWeightReadModel>()
                .ForMember(dest => dest.WeightIds,
                    opt => opt.MapFrom(src => src.WeightIds))
                .ForMember(dest => dest.TestLoadId,
                    opt => opt.MapFrom(src => src.Id));
        }
    }
}
