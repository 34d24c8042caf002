/*
 * Registers AutoMapper maps that carry weight sets and their individual weights between domain
 * entities, read models, shared DTOs and candidate objects. Three unit, type and class converters
 * are created once in the constructor and captured by the mapping lambdas, so every map in the
 * profile shares them. Going out to DTOs, unit, type and class names are turned into enum values,
 * and the weight identifier is built from its parts. Coming back to candidates, the enums become
 * names again and the identifier is split into its parts.
 */
using System;
using AutoMapper;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Devices.Converters;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Mappings
{
    /// <summary>
    /// AutoMapper discovers this profile and runs its constructor once while building the mapper
    /// configuration; the maps are only used after that.
    /// </summary>
    public class WeightSetsEquipmentMappings : Profile
    {
        public WeightSetsEquipmentMappings()
        {
            // The type converter is a new instance, while the class and unit converters come from
            // shared Instance singletons; each is captured by the lambdas below rather than looked
            // up on every map.
            var weightSetTypeConverter = new WeightSetTypeConverter();
            var weightSetClassConverter = WeightSetClassEnumConverter.Instance;
            var weightUnitConverter = MassUnitOfMeasureConverter.Instance;
            
            #region Mapping From Domain
            // The entity does not hold a WeightId. The DTO's WeightId is composed from the set
            // number, the nominal mass in grams and the item number, and the Value of the Create
            // result is what gets stored.
            CreateMap<
                Domain.Context.TestEquipments.Entities.WeightSetItem,
                Shared.Domain.WeightSets.Dto.WeightSetItemDto>()
                .ForMember(d => d.WeightId, o => o.MapFrom((s, _) =>
                    Shared.Types.WeightId
                        .Create(s.WeightSetNumber, s.NominalInGrams, s.Number)
                        .Value))
                .ForMember(d => d.NominalInUoM, o => o.MapFrom(s => s.Nominal))
                .ForMember(d => d.NominalInGrams, o => o.MapFrom(s => s.NominalInGrams))
                .ForMember(d => d.NominalUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    // The boolean result is discarded, so a name the converter does not recognise
                    // produces whatever it assigns to the out value on failure, not an error. The
                    // entity's unit is an object, so its DisplayName is the text that is
                    // converted.
                    weightUnitConverter.TryConvertToEnum(s.MassUnitOfMeasure.DisplayName, out var unit);
                    return unit;
                }))
                .ForMember(d => d.CmvInUoM, o => o.MapFrom(s => s.Conventional))
                .ForMember(d => d.CmvInGrams, o => o.MapFrom(s => s.ConventionalInGrams))
                .ForMember(d => d.UncertaintyInUoM, o => o.MapFrom(s => s.Uncertainty))
                .ForMember(d => d.UncertaintyInGrams, o => o.MapFrom(s => s.UncertaintyInGrams))
                .ForMember(d => d.ToleranceUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    // A null tolerance unit is swapped for an empty string so the converter never
                    // receives null. That empty string then takes the converter's failure path.
                    weightUnitConverter.TryConvertToEnum(s.ToleranceUnitOfMeasure ?? string.Empty, out var unit);
                    return unit;
                }))
                .ForMember(d => d.UncertaintyUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    weightUnitConverter.TryConvertToEnum(s.UncertaintyUnitOfMeasure ?? string.Empty, out var unit);
                    return unit;
                }))
                .ForMember(d => d.ToleranceInUoM, o => o.MapFrom(s => s.Tolerance))
                .ForMember(d => d.ToleranceInGrams, o => o.MapFrom(s => s.ToleranceInGrams));
            
            #endregion

            #region Mapping From Read Model
            // Mirrors the entity map above, except that the read model already stores the mass
            // unit as plain text. That text is the DisplayName written by the read model map at
            // the end of this profile.
            CreateMap<Domain.Context.TestEquipments.ReadModels.WeightSetItemReadModel,
                    Shared.Domain.WeightSets.Dto.WeightSetItemDto>()
                .ForMember(d => d.WeightId, o => o.MapFrom((s, _) =>
                    Shared.Types.WeightId
                        .Create(s.WeightSetNumber, s.NominalInGrams, s.Number)
                        .Value))
                .ForMember(d => d.NominalInUoM, o => o.MapFrom(s => s.Nominal))
                .ForMember(d => d.NominalInGrams, o => o.MapFrom(s => s.NominalInGrams))
                .ForMember(d => d.NominalUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    // Unlike the tolerance and uncertainty units below, the mass unit name is
                    // passed on without a null substitution.
                    weightUnitConverter.TryConvertToEnum(s.MassUnitOfMeasure, out var unit);
                    return unit;
                }))
                .ForMember(d => d.CmvInUoM, o => o.MapFrom(s => s.Conventional))
                .ForMember(d => d.CmvInGrams, o => o.MapFrom(s => s.ConventionalInGrams))
                .ForMember(d => d.UncertaintyInUoM, o => o.MapFrom(s => s.Uncertainty))
                .ForMember(d => d.UncertaintyInGrams, o => o.MapFrom(s => s.UncertaintyInGrams))
                .ForMember(d => d.ToleranceUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    weightUnitConverter.TryConvertToEnum(s.ToleranceUnitOfMeasure ?? string.Empty, out var unit);
                    return unit;
                }))
                .ForMember(d => d.UncertaintyUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    weightUnitConverter.TryConvertToEnum(s.UncertaintyUnitOfMeasure ?? string.Empty, out var unit);
                    return unit;
                }))
                .ForMember(d => d.ToleranceInUoM, o => o.MapFrom(s => s.Tolerance))
                .ForMember(d => d.ToleranceInGrams, o => o.MapFrom(s => s.ToleranceInGrams));
            #endregion
            
            #region Mapping To Domain

            // Reverse direction: DTO to candidate. The composite WeightId is split back into the
            // item number and the set number, so those two parts round-trip. The nominal in grams
            // is carried as its own member.
            CreateMap<Shared.Domain.WeightSets.Dto.WeightSetItemDto,
                    Domain.Context.TestEquipments.Candidates.WeightSetItemCandidate>()
                .ForMember(d => d.Number, o => o.MapFrom(s => s.WeightId.WeightNo))
                .ForMember(d => d.WeightSetNumber, o => o.MapFrom(s => s.WeightId.WeightSetNumber.Value))
                .ForMember(d => d.Nominal, o => o.MapFrom(s => s.NominalInUoM))
                .ForMember(d => d.NominalInGrams, o => o.MapFrom(s => s.NominalInGrams))
                .ForMember(d => d.MassUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    // Enum back to the unit name; as with the enum conversions, a failed
                    // conversion is ignored and the out value the converter sets is used.
                    weightUnitConverter.TryConvertToString(s.NominalUnitOfMeasure, out var unitName);
                    return unitName;
                }))
                .ForMember(d => d.Conventional, o => o.MapFrom(s => s.CmvInUoM))
                .ForMember(d => d.ToleranceUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    weightUnitConverter.TryConvertToString(s.ToleranceUnitOfMeasure, out var unitName);
                    return unitName;
                }))
                .ForMember(d => d.UncertaintyUnitOfMeasure, o => o.MapFrom((s, _) =>
                {
                    weightUnitConverter.TryConvertToString(s.UncertaintyUnitOfMeasure, out var unitName);
                    return unitName;
                }))
                .ForMember(d => d.ConventionalInGrams, o => o.MapFrom(s => s.CmvInGrams))
                .ForMember(d => d.Uncertainty, o => o.MapFrom(s => s.UncertaintyInUoM))
                .ForMember(d => d.UncertaintyInGrams, o => o.MapFrom(s => s.UncertaintyInGrams))
                .ForMember(d => d.Tolerance, o => o.MapFrom(s => s.ToleranceInUoM))
                .ForMember(d => d.ToleranceInGrams, o => o.MapFrom(s => s.ToleranceInGrams));

            #endregion

            #region Mapping From Domain

            // The entity's Id becomes WeightSetNumber. Type and Class go through the converters,
            // while WeightSystem uses a case-sensitive Enum.TryParse on its Name and falls back
            // explicitly to the enum's default value when no member matches.
            CreateMap<Domain.Context.TestEquipments.Entities.WeightSet, Shared.Domain.WeightSets.Dto.WeightSetDto>()
                .ForMember(d => d.WeightSetNumber, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Type, o => o.MapFrom((s, _) =>
                {
                    // Only the Name of the type object is converted; the converter's result flag
                    // is not checked.
                    weightSetTypeConverter.TryConvertToEnum(s.Type.Name, out var type);
                    return type;
                }))
                .ForMember(d => d.Class, o => o.MapFrom((s, _) =>
                {
                    // The class name goes through the shared class converter in the same way, and
                    // the conversion result is ignored.
                    weightSetClassConverter.TryConvertToEnum(s.Class.Name, out var @class);
                    return @class;
                }))
                .ForMember(d => d.WeightSystem, o => o.MapFrom((s, _) =>
                    Enum.TryParse(s.WeightSystem.Name, out PRIRONOR.Certificates.Common.Models.WeightSystem ws) ? ws : default))
                .ForMember(d => d.TotalNominalInGrams, o => o.MapFrom(s => s.TotalNominalInGrams))
                .ForMember(d => d.TotalCmvInGrams, o => o.MapFrom(s => s.TotalCmvInGrams));
            #endregion

            #region Mapping To Domain

            // Members not configured here, such as the candidate's weights if it has any, are left
            // to AutoMapper's convention of matching members by name.
            CreateMap<
                Shared.Domain.WeightSets.Dto.WeightSetDto,
                Domain.Context.TestEquipments.Candidates.WeightSetCandidate>()
                .ForMember(d => d.Number, o => o.MapFrom(s => s.WeightSetNumber))
                .ForMember(d => d.Type, o => o.MapFrom((s, _) =>
                {
                    // Enum back to its name for the candidate; an unconvertible value yields the
                    // converter's failure output.
                    weightSetTypeConverter.TryConvertToString(s.Type, out var typeName);
                    return typeName;
                }))
                .ForMember(d => d.Class, o => o.MapFrom((s, _) =>
                {
                    // Same pattern for the class, using the shared class converter.
                    weightSetClassConverter.TryConvertToString(s.Class, out var className);
                    return className;
                }))
                .ForMember(d => d.TotalNominalInGrams, o => o.MapFrom(s => s.TotalNominalInGrams))
                .ForMember(d => d.TotalCmvInGrams, o => o.MapFrom(s => s.TotalCmvInGrams));

            #endregion

            #region Mapping To Read Model
            // Flattens the entity's unit object into its DisplayName string, which is the text the
            // read model map above converts back to an enum. Tolerance and uncertainty units are
            // copied as strings, possibly null, which is why the maps from the read model guard
            // them with an empty string.
            CreateMap<
                Domain.Context.TestEquipments.Entities.WeightSetItem,
                Domain.Context.TestEquipments.ReadModels.WeightSetItemReadModel>()
                .ForMember(d => d.MassUnitOfMeasure, o => o.MapFrom(s => s.MassUnitOfMeasure.DisplayName))
                .ForMember(d => d.ToleranceUnitOfMeasure, o => o.MapFrom(s => s.ToleranceUnitOfMeasure))
                .ForMember(d => d.UncertaintyUnitOfMeasure, o => o.MapFrom(s => s.UncertaintyUnitOfMeasure));

            #endregion
        }
    }
}
