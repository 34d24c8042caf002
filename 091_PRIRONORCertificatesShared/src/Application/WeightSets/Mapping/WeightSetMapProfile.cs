/*
 * Configures AutoMapper conversions between weight sets and their DTOs, and between individual
 * weight items and their DTOs, in both directions. Entity to DTO copies values member by member,
 * while DTO to entity rebuilds the domain objects through their static Create factories instead of
 * setting properties. The four injected services are held by the profile and handed to every
 * WeightSetItemObject.Create call, both in the item map and in MapElements, which the set map uses
 * to rebuild its elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Mapping
{
    /// <summary>
    /// Unlike a profile that only declares maps, this one needs live services at mapping time,
    /// because its construction lambdas call the item factory with them.
    /// </summary>
    public class WeightSetMapProfile : Profile
    {
        /// <summary>
        /// Read at mapping time rather than while the profile is built, since the ConstructUsing
        /// lambdas and MapElements run only when a DTO is mapped back.
        /// </summary>
        private readonly IWeightUnitConversion _unitConversion;
        private readonly IWeightDetailsProcess _weightDetails;
        private readonly IEnumConverter<MassUnitOfMeasure> _uomConverter;
        private readonly IPrecisionProvider _precisionProvider;

        /// <summary>
        /// The null checks make a missing service fail while the profile is built, instead of later
        /// when a reverse mapping passes null into a factory.
        /// </summary>
        public WeightSetMapProfile(
            IWeightUnitConversion unitConversion,
            IWeightDetailsProcess weightDetails,
            IEnumConverter<MassUnitOfMeasure> uomConverter, IPrecisionProvider precisionProvider)
        {
            _unitConversion = unitConversion ?? throw new ArgumentNullException(nameof(unitConversion));
            _weightDetails = weightDetails ?? throw new ArgumentNullException(nameof(weightDetails));
            _uomConverter = uomConverter ?? throw new ArgumentNullException(nameof(uomConverter));
            _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));

            // Forward, WeightSetNumber comes from the entity's Id.Value and Items from Elements,
            // and Opinions is left unset. Backward, the DTO's WeightSetNumber goes into Create,
            // and the entity is whatever the factory result holds in Value, so the factory's own
            // rules decide what is accepted.
            CreateMap<WeightSetEntity, WeightSetDto>()
                .ForMember(x => x.Opinions, cfg => cfg.Ignore())
                .ForMember(x => x.Order, cfg => cfg.MapFrom(src => src.Order))
                .ForMember(x => x.WeightSetNumber, cfg => cfg.MapFrom(src => src.Id.Value))
                .ForMember(x => x.Items, cfg => cfg.MapFrom(src => src.Elements))
                .ForMember(x => x.TotalNominalInGrams, cfg => cfg.MapFrom(src => src.TotalNominalInGrams))
                .ForMember(x => x.TotalCmvInGrams, cfg => cfg.MapFrom(src => src.TotalCmvInGrams))
                .ReverseMap()
                .ConstructUsing(source => WeightSetEntity.Create(
                    source.Type,
                    source.Class,
                    source.WeightSystem,
                    source.WeightSetNumber,
                    source.CertificateNumber,
                    source.IssueDate,
                    source.CalibrationDueDate,
                    source.CalibrationLab,
                    source.Description1,
                    source.Description2,
                    source.Order,
                    source.IsPrimary,
                    source.IsImported,
                    MapElements(source.Items)).Value);
            
            // Forward, the grams members come from Nominal, Conventional, Tolerance and
            // Uncertainty, with CmvInGrams taken from Conventional. Backward, the factory gets
            // only the grams values, the nominal unit, the basket flag and the description. The
            // other unit and in-unit members of the DTO are not passed to it.
            CreateMap<WeightSetItemObject, WeightSetItemDto>()
                .ForMember(o => o.WeightId, c =>
                    c.MapFrom(src => src.WeightId))
                .ForMember(o => o.NominalInGrams, c =>
                    c.MapFrom(src => src.Nominal))
                .ForMember(o => o.CmvInGrams, c => 
                    c.MapFrom(src => src.Conventional))
                .ForMember(o => o.NominalUnitOfMeasure, c =>
                    c.MapFrom(src => src.NominalUnitOfMeasure))
                .ForMember(o => o.NominalInUoM, c =>
                    c.MapFrom(src => src.NominalInUoM))
                .ForMember(o => o.CmvInUoM, c => 
                    c.MapFrom(src => src.ConventionalInUoM))
                .ForMember(o => o.ToleranceInGrams, c =>
                    c.MapFrom(src => src.Tolerance))
                .ForMember(o => o.ToleranceUnitOfMeasure, c =>
                    c.MapFrom(src => src.ToleranceUnitOfMeasure))
                .ForMember(o => o.ToleranceInUoM, c =>
                    c.MapFrom(src => src.ToleranceInUoM))
                .ForMember(o => o.UncertaintyInGrams, c =>
                    c.MapFrom(src => src.Uncertainty))
                .ForMember(o => o.UncertaintyUnitOfMeasure, c =>
                    c.MapFrom(src => src.UncertaintyUnitOfMeasure))
                .ForMember(o => o.UncertaintyInUoM, c =>
                    c.MapFrom(src => src.UncertaintyInUoM))
                .ForMember(o => o.IsWeightBasket, c =>
                    c.MapFrom(src => src.IsWeightBasket))
                .ForMember(o => o.Description, c =>
                    c.MapFrom(src => src.Description))
                .ReverseMap()
                .ConstructUsing(source => WeightSetItemObject.Create(
                        _unitConversion,
                        _weightDetails,
                        _uomConverter,
                        _precisionProvider,
                        source.WeightId,
                        source.NominalInGrams,
                        source.NominalUnitOfMeasure,
                        source.CmvInGrams,
                        source.UncertaintyInGrams,
                        source.ToleranceInGrams,
                        source.IsWeightBasket,
                        source.Description)
                    .Value);
        }

        /// <summary>
        /// Builds each element the way the reverse item map does, so a weight set rebuilt from a
        /// DTO gets the same items as ones mapped one by one.
        /// </summary>
        private IEnumerable<WeightSetItemObject> MapElements(IEnumerable<WeightSetItemDto> sourceItems)
        {
            // Select is deferred. The items are created only when WeightSetEntity.Create or a
            // later caller enumerates the sequence, and they are created again on each
            // enumeration. A null sourceItems throws ArgumentNullException here.
            return sourceItems.Select(weightSetItemDto =>
                WeightSetItemObject.Create(
                    _unitConversion,
                    _weightDetails,
                    _uomConverter,
                    _precisionProvider,
                    weightSetItemDto.WeightId,
                    weightSetItemDto.NominalInGrams,
                    weightSetItemDto.NominalUnitOfMeasure,
                    weightSetItemDto.CmvInGrams,
                    weightSetItemDto.UncertaintyInGrams,
                    weightSetItemDto.ToleranceInGrams,
                    weightSetItemDto.IsWeightBasket,
                    weightSetItemDto.Description)
                    .Value);
        }
    }
}
