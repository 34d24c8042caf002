/*
 * Registers AutoMapper maps for dynamic test loads, converting incoming DTOs and commands into
 * domain candidate objects and converting domain entities and read models into DTOs for display. A
 * single profile holds them all, and its constructor registers every map when AutoMapper builds
 * its configuration. Unless a member is configured explicitly, AutoMapper fills it by matching
 * property names. Two-way maps come from ReverseMap, and list DTOs wrap most scalar values in
 * Lockable so each field carries its own wrapper.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Entities;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Mappings
{
    using AutoMapper;

    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
    using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;
    using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetTestPackage;
    using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetPackageCalibration;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
    using PRIRONOR.Certificates.Shared.Application.Common.Dto;
    using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
    using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
    using PRIRONOR.Certificates.Shared.Types;

    public class DynamicTestLoadMappings : Profile
    {
        /// <summary>
        /// AutoMapper builds the profile once and gets every map from this constructor, so a map
        /// added outside these two methods is never registered.
        /// </summary>
        public DynamicTestLoadMappings()
        {
            this.RegisterReadModels();
            this.RegisterWriteModels();
        }

        private void RegisterWriteModels()
        {
            this.CreateMap<DeviceDimensionUomSettingsDto, DimensionUnitOfMeasureCandidate>();
            // Number and SumScale are named explicitly, and any other destination members are
            // filled by matching names.
            this.CreateMap<ConveyorDto, ConveyorCandidate>()
                .ForMember(dest => dest.Number, c => { c.MapFrom(x => x.Number); })
                .ForMember(dest => dest.SumScale, c => { c.MapFrom(x => x.SumScale); });

            // Each listed member copies the same-named source property. Nested Conveyors are
            // converted with whatever map AutoMapper has for their element type.
            this.CreateMap<ArticleDto, ArticleCandidate>()
                .ForMember(dest => dest.Conveyors, c => { c.MapFrom(x => x.Conveyors); })
                .ForMember(dest => dest.ImageBytes, c => { c.MapFrom(x => x.ImageBytes); })
                .ForMember(dest => dest.NominalTareWeight, c => { c.MapFrom(x => x.NominalTareWeight); })
                .ForMember(dest => dest.TestLoadId, c => { c.MapFrom(x => x.TestLoadId); })
                .ForMember(dest => dest.OrginalTestLoadId, c => { c.MapFrom(x => x.OrginalTestLoadId); })
                .ForMember(dest => dest.Speed, c => { c.MapFrom(x => x.Speed); })
                .ForMember(dest => dest.RequiresEccentricityCalibration, c => { c.MapFrom(x => x.RequiresEccentricityCalibration); })
                .ForMember(dest => dest.TargetThroughput, c => { c.MapFrom(x => x.TargetThroughput); })
                .ForMember(dest => dest.CorrectionFactor, c => { c.MapFrom(x => x.CorrectionFactor); })
                .ForMember(dest => dest.Height, c => { c.MapFrom(x => x.Height); })
                .ForMember(dest => dest.Length, c => { c.MapFrom(x => x.Length); })
                .ForMember(dest => dest.NominalGrossweight, c => { c.MapFrom(x => x.NominalGrossweight); })
                .ForMember(dest => dest.NominalNetWeight, c => { c.MapFrom(x => x.NominalNetWeight); })
                .ForMember(dest => dest.Width, c => { c.MapFrom(x => x.Width); })
                .ForMember(dest => dest.PercentOfDeviceCapacity, c => { c.MapFrom(x => x.PercentOfDeviceCapacity); })
                .ForMember(dest => dest.Name, c => { c.MapFrom(x => x.Name); });

            // The nested Articles and DeviceSettings are converted with whatever maps AutoMapper
            // has for their element types.
            this.CreateMap<DynamicTestLoadDto, DynamicTestLoadCandidate>()
                .ForMember(dest => dest.Articles, c => { c.MapFrom(x => x.Articles); })
                .ForMember(dest => dest.DeviceSettings, c => { c.MapFrom(x => x.DeviceSettings); });

            // TestLoad is read one level deeper than its name suggests, from the TestLoad property
            // of the command's own TestLoad.
            this.CreateMap<SetPackageCalibrationCommand, LoadCandidate>()
                .ForMember(dest => dest.TestLoad, c => c.MapFrom(x => x.TestLoad.TestLoad));

            // IncludeBase makes this map inherit the TestLoad rule from the LoadCandidate map
            // above, so only TestLoadId needs configuring here. It is taken from State.ArticleId,
            // so the article id becomes the candidate's test load id.
            this.CreateMap<SetPackageCalibrationCommand, PackageCalibrationCandidate>()
                .IncludeBase<SetPackageCalibrationCommand, LoadCandidate>()
                .ForMember(dest => dest.TestLoadId, c => c.MapFrom(x => x.State.ArticleId));

            // Each editable field is wrapped in a new Lockable holding the source value, and each
            // conveyor number becomes its own Lockable<int>. For example, conveyors [1, 4] become
            // two Lockable<int> items. The entity's Id is exposed as TestLoadId.
            this.CreateMap<Article, ArticleListItemDto>()
                .ForMember(dest => dest.Conveyors, opt => opt.MapFrom((src, _) => src.Conveyors.Select(x => new Lockable<int>(x))))
                .ForMember(dest => dest.TestLoadId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.NominalNetWeight, opt => opt.MapFrom((src, _) => new Lockable<decimal?>(src.NominalNetWeight)))
                .ForMember(dest => dest.NominalTareWeight, opt => opt.MapFrom((src, _) => new Lockable<decimal?>(src.NominalTareWeight)))
                .ForMember(dest => dest.Speed, opt => opt.MapFrom((src, _) => new Lockable<decimal?>(src.Speed)))
                .ForMember(dest => dest.Width, opt => opt.MapFrom((src, _) => new Lockable<decimal?>(src.Width)))
                .ForMember(dest => dest.Length, opt => opt.MapFrom((src, _) => new Lockable<decimal?>(src.Length)))
                .ForMember(dest => dest.Height, opt => opt.MapFrom((src, _) => new Lockable<decimal?>(src.Height)))
                .ForMember(dest => dest.RequiresEccentricityCalibration, opt => opt.MapFrom((src, _) => new Lockable<bool>(src.RequiresEccentricityCalibration)))
                .ForMember(dest => dest.TargetThroughput, opt => opt.MapFrom((src, _) => new Lockable<decimal?>(src.TargetThroughput)))
                .ForMember(dest => dest.CorrectionFactor, opt => opt.MapFrom((src, _) => new Lockable<decimal?>(src.CorrectionFactor)))
                .ForMember(dest => dest.NonMeasurableSpeedUnit, opt => opt.MapFrom((src, _) => new Lockable<string>(src.NonMeasurableSpeedUnit)));

            // Id is renamed to TestLoadId, and all other members go by name.
            this.CreateMap<Article, ArticleCandidate>()
                .ForMember(d => d.TestLoadId, o => o.MapFrom(s => s.Id));

            this.CreateMap<DynamicTestLoadDefinition, DynamicTestLoadDefinitionDto>();

            // just some generic mappings
            this.CreateMap<ConveyorDto, int>();
            // An int and a TargetConveyor convert both ways. TargetConveyor { ConveyorNumber = 3 }
            // becomes 3, and 3 becomes a new TargetConveyor with ConveyorNumber 3. This lets
            // collections of one map to collections of the other element by element.
            this.CreateMap<TargetConveyor, int>()
                .ConstructUsing(s => s.ConveyorNumber)
                .ReverseMap()
                .ConstructUsing(s => new TargetConveyor {ConveyorNumber = s});

            // The forward direction flattens the nested Dimensions and Mass objects. The resolvers
            // use the function form of MapFrom, so the explicit ?. is what turns a missing
            // Dimensions or Mass into null fields instead of an exception. In the reverse
            // direction, ForPath rebuilds the nested objects from the flat values.
            // ForAllOtherMembers ignores every other TestLoad member, so only the six dimension
            // and mass values and TargetConveyors are written back. Id, name and both units of
            // measure are not.
            this.CreateMap<TestLoad, ArticleImportCandidate>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.TestLoadID))
                .ForMember(d => d.Name, o => o.MapFrom(s => s.TestLoadName))
                .ForMember(d => d.Length, o => o.MapFrom((s, _) => s.Dimensions?.Length))
                .ForMember(d => d.Width, o => o.MapFrom((s, _) => s.Dimensions?.Width))
                .ForMember(d => d.Height, o => o.MapFrom((s, _) => s.Dimensions?.Height))
                .ForMember(d => d.DimensionsUnitOfMeasure, o => o.MapFrom((s, _) => s.Dimensions?.DimensionsUom))
                .ForMember(d => d.NominalNetWeight, o => o.MapFrom((s, _) => s.Mass?.NominalNetWeight))
                .ForMember(d => d.NominalTareWeight, o => o.MapFrom((s, _) => s.Mass?.NominalTareWeight))
                .ForMember(d => d.NominalGrossWeight, o => o.MapFrom((s, _) => s.Mass?.NominalGrossWeight))
                .ForMember(d => d.MassUnitOfMeasure, o => o.MapFrom((s, _) => s.Mass?.MassUom))
                .ReverseMap()
                .ForPath(d => d.Dimensions.Length, o => o.MapFrom(s => s.Length))
                .ForPath(d => d.Dimensions.Width, o => o.MapFrom(s => s.Width))
                .ForPath(d => d.Dimensions.Height, o => o.MapFrom(s => s.Height))
                .ForPath(d => d.Mass.NominalNetWeight, o => o.MapFrom(s => s.NominalNetWeight))
                .ForPath(d => d.Mass.NominalTareWeight, o => o.MapFrom(s => s.NominalTareWeight))
                .ForPath(d => d.Mass.NominalGrossWeight, o => o.MapFrom(s => s.NominalGrossWeight))

                // TargetConveyors needs mapping too
                .ForMember(d => d.TargetConveyors, o => o.MapFrom(s => s.TargetConveyors))
                .ForAllOtherMembers(o => o.Ignore());

            this.CreateMap<ArticleCertificateRemarksDto, ArticleCertificateRemarksCandidate>();
            this.CreateMap<ArticleCertificateRemarksReadModel, ArticleCertificateRemarksCandidate>();

            // Reason is reduced to its Name, so the DTO receives a string instead of the reason
            // object.
            this.CreateMap<ArticleCertificateRemarks, ArticleCertificateRemarksDto>()
                .ForMember(dest => dest.Reason, opt => opt.MapFrom(src => src.Reason.Name));

            // A plain string is placed in the Value of a Lockable<string>, so string sources can
            // fill Lockable<string> members that are not configured explicitly.
            this.CreateMap<string, Lockable<string>>()
                .ForMember(dest => dest.Value, x => x.MapFrom(src => src));
        }

        /// <summary>
        /// Read models are mostly mapped both ways by convention. The list and range DTOs below
        /// need explicit members because their names or wrapped types differ.
        /// </summary>
        private void RegisterReadModels()
        {
            // ReverseMap adds the candidate-to-read-model direction under the same name-matching
            // rules.
            this.CreateMap<DynamicTestLoadDefinitionReadModel, DynamicTestLoadCandidate>()
                .ReverseMap();

            this.CreateMap<ArticleReferenceWeightReadModel, ArticleReferenceWeightDto>()
                .ReverseMap();

            this.CreateMap<ArticleReadModel, ArticleCandidate>()
                .ReverseMap();

            this.CreateMap<ConveyorReadModel, ConveyorCandidate>()
                .ReverseMap();

            // This follows the Article-to-list-item map but reads TestLoadId directly instead of
            // Id. NominalGrossweight, PercentOfDeviceCapacity, ImageBytes and OnAWI are copied
            // without a Lockable wrapper, and the others are wrapped. The destination
            // NominalGrossweight is spelled differently from the source NominalGrossWeight, so it
            // is configured explicitly.
            this.CreateMap<ArticleReadModel, ArticleListItemDto>()
                .ForMember(dest => dest.Conveyors, c => { c.MapFrom((x, _) => x.Conveyors.Select(a => new Lockable<int>(a))); })
                .ForMember(dest => dest.TestLoadId, c => { c.MapFrom(x => x.TestLoadId); })
                .ForMember(dest => dest.Name, c => { c.MapFrom(x => x.Name); })
                .ForMember(dest => dest.NominalNetWeight, c => { c.MapFrom(x => new Lockable<decimal?>(x.NominalNetWeight)); })
                .ForMember(dest => dest.NominalGrossweight, c => { c.MapFrom(x => x.NominalGrossWeight); })
                .ForMember(dest => dest.PercentOfDeviceCapacity, c => { c.MapFrom(x => x.PercentOfDeviceCapacity); })
                .ForMember(dest => dest.RequiresEccentricityCalibration, c => { c.MapFrom(x => new Lockable<bool>(x.RequiresEccentricityCalibration)); })
                .ForMember(dest => dest.TargetThroughput, c => { c.MapFrom(x => new Lockable<decimal?>(x.TargetThroughput)); })
                .ForMember(dest => dest.Speed, c => { c.MapFrom(x => new Lockable<decimal?>(x.Speed)); })
                .ForMember(dest => dest.CorrectionFactor, c => { c.MapFrom(x => new Lockable<decimal?>(x.CorrectionFactor)); })
                .ForMember(dest => dest.NominalTareWeight, c => { c.MapFrom(x => new Lockable<decimal?>(x.NominalTareWeight)); })
                .ForMember(dest => dest.Length, c => { c.MapFrom(x => new Lockable<decimal?>(x.Length)); })
                .ForMember(dest => dest.Width, c => { c.MapFrom(x => new Lockable<decimal?>(x.Width)); })
                .ForMember(dest => dest.Height, c => { c.MapFrom(x => new Lockable<decimal?>(x.Height)); })
                .ForMember(dest => dest.ImageBytes, c => { c.MapFrom(x => x.ImageBytes); })
                .ForMember(dest => dest.OnAWI, c => { c.MapFrom(x => x.OnAWI); })
                .ForMember(dest => dest.NonMeasurableSpeedUnit, c => { c.MapFrom(x => new Lockable<string>(x.NonMeasurableSpeedUnit)); });

            // The read model's D and E become DValue and EValue. HighResolutionValue and Capacity
            // keep their names.
            this.CreateMap<RangeReadModel, DeviceRangeSettingsDto>()
                .ForMember(dest => dest.HighResolutionValue, c => { c.MapFrom(x => x.HighResolutionValue); })
                .ForMember(dest => dest.DValue, c => { c.MapFrom(x => x.D); })
                .ForMember(dest => dest.EValue, c => { c.MapFrom(x => x.E); })
                .ForMember(dest => dest.Capacity, c => { c.MapFrom(x => x.Capacity); });

            // Articles are converted with whatever map AutoMapper has for their element types, for
            // example the ArticleReadModel-to-ArticleListItemDto map above if those are their
            // types.
            this.CreateMap<DynamicTestLoadDefinitionReadModel, DynamicTestLoadDefinitionDto>()
                .ForMember(dest => dest.Articles, c => { c.MapFrom(x => x.Articles); });
        }
    }
}
