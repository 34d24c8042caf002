/*
 * Defines AutoMapper conversions among correction factor DTOs, domain entities, candidates and
 * read models. Incoming DTOs become candidates by unwrapping their Lockable values, while entities
 * and default read models become DTOs with each number wrapped in a new Lockable. The
 * aggregate-level maps carry their item lists, which AutoMapper converts through the
 * indication-level maps registered in the same profile.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Mappings
{
    /// <summary>
    /// The maps exist only once AutoMapper loads this profile into a configuration.
    /// </summary>
    public class CorrectionFactorMappings : Profile
    {
        public CorrectionFactorMappings()
        {
            // Lockable-wrapped values are reduced to their inner Value, so a candidate holds plain
            // numbers and no lock state.
            CreateMap<CorrectionFactorIndicationDto, CorrectionFactorIndicationCandidate>()
                .ForMember(dest => dest.AsLeftValue, opt => opt.MapFrom(src => src.AsLeftValue.Value))
                .ForMember(dest => dest.AsFoundValue, opt => opt.MapFrom(src => src.AsFoundValue.Value))
                .ForMember(dest => dest.CertificateStage, opt => opt.MapFrom(src => src.CertificateStage))
                .ForMember(dest => dest.Weight, opt => opt.MapFrom(src => src.Weight.Value));

            // The list items are converted one element at a time, so a map between their element
            // types must exist for this map to be valid.
            CreateMap<CorrectionFactorDto, CorrectionFactorCandidate>()
                .ForMember(dest => dest.GlobalCorrectionFactorAsFound, opt => opt.MapFrom(src => src.GlobalCorrectionFactorAsFound))
                .ForMember(dest => dest.GlobalCorrectionFactorAsLeft, opt => opt.MapFrom(src => src.GlobalCorrectionFactorAsLeft))
                .ForMember(dest => dest.CorrectionFactorListItems, opt => opt.MapFrom(src => src.CorrectionFactorListItems))
                .ForMember(dest => dest.ConveyorNumber, opt => opt.MapFrom(src => src.ConveyorNumber));


            // Indications become CorrectionFactorListItems. ReverseMap adds the DTO-to-entity
            // direction, inverting simple member paths like this one so the items map back to
            // indications.
            CreateMap<CorrectionFactor, CorrectionFactorDto>()
                .ForMember(dest => dest.GlobalCorrectionFactorAsFound, opt => opt.MapFrom(src => src.GlobalCorrectionFactorAsFound))
                .ForMember(dest => dest.CorrectionFactorListItems, opt => opt.MapFrom(src => src.CorrectionFactorIndications))
                .ReverseMap();


            // Each raw value gets its own new Lockable, so DTOs never share a wrapper instance
            // with each other or with the entity.
            CreateMap<CorrectionFactorIndication, CorrectionFactorIndicationDto>()
                .ForMember(dest => dest.AsLeftValue, opt => opt.MapFrom(src => new Shared.Types.Lockable<Shared.Types.Numeric?>(src.AsLeft)))
                .ForMember(dest => dest.AsFoundValue, opt => opt.MapFrom(src => new Shared.Types.Lockable<Shared.Types.Numeric?>(src.AsFound)))
                .ForMember(dest => dest.RecommendedCorrectionFactor, opt => opt.MapFrom(src => src.RecommendedCorrectionFactor))
                .ForMember(dest => dest.Weight, opt => opt.MapFrom(src => new Shared.Types.Lockable<Shared.Types.Numeric?>(src.Weight)))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ReverseMap();

            // A default read model carries the stage's as-found and as-left values (an as-found of
            // 1 and no as-left at As Found), each wrapped in a new Lockable alongside the weight.
            CreateMap<DefaultCorrectionFactorIndicationReadModel, CorrectionFactorIndicationDto>()
                .ForMember(dest => dest.AsLeftValue, opt => opt.MapFrom(src => new Shared.Types.Lockable<Shared.Types.Numeric?>(src.AsLeftValue)))
                .ForMember(dest => dest.AsFoundValue, opt => opt.MapFrom(src => new Shared.Types.Lockable<Shared.Types.Numeric?>(src.AsFoundValue)))
                .ForMember(dest => dest.RecommendedCorrectionFactor, opt => opt.MapFrom(src => src.RecommendedCorrectionFactor))
                .ForMember(dest => dest.Weight, opt => opt.MapFrom(src => new Shared.Types.Lockable<Shared.Types.Numeric?>(src.Weight)))
                ;
        }
    }
}
