/*
 * AutoMapper profile that converts weight set equipment between domain objects and persistence
 * data models. When writing, domain types map straight to data models, and value objects are
 * flattened to their names or raw values. When reading, data goes through candidate objects handed
 * to the domain Create factories, so loaded data is validated and arrives as a Result holding
 * either the entity or an IValidationState. Weight set items carry no set number of their own, so
 * the parent set number is passed into each item, either through a tuple or while the candidates
 * are built.
 */
using AutoMapper;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.TestEquipments.Mappings
{
    public class WeightSetsEquipmentMappings : Profile
    {
        public WeightSetsEquipmentMappings()
        {
            // The reverse map builds the id through WeightId.Create from the set number, the
            // nominal's original value and the weight number. It then reads .Value, which throws
            // if that factory returns a failure.
            CreateMap<WeightId, WeightIdDataModel>()
                .ForMember(d => d.WeightSetNumber, o => o.MapFrom(s => s.WeightSetNumber.Value))
                .ForMember(d => d.WeightNumber, o => o.MapFrom(s => s.WeightNo))
                .ReverseMap()
                .ConstructUsing(s => WeightId.Create(s.WeightSetNumber, s.Nominal.OriginalValue, s.WeightNumber).Value);

            // Builds the item from Item2 using the item map below, then sets WeightSetNumber from
            // Item1, the owning set's number.
            CreateMap<Tuple<string, WeightSetItemDataModel>, WeightSetItem>()
                .ConstructUsing((s, c) => c.Mapper.Map<WeightSetItem>(s.Item2))
                .ForMember(d => d.WeightSetNumber, o => o.MapFrom(s => s.Item1));

            CreateMap<WeightSetItem, WeightSetItemDataModel>()
                .ForMember(d => d.MassUnitOfMeasure, o => o.MapFrom(s => s.MassUnitOfMeasure.DisplayName))
                .ReverseMap();

            CreateMap<WeightSetItemDataModel, WeightSetItemCandidate>();
            CreateMap<WeightSetItemDataModel, WeightSetItemReadModel>();

            // Mapping to a Result runs domain validation: the data model becomes a candidate, and
            // WeightSetItem.Create decides success or failure.
            CreateMap<WeightSetItemDataModel, Result<WeightSetItem, IValidationState>>()
                .ConstructUsing((s, c) => WeightSetItem.Create(c.Mapper.Map<WeightSetItemCandidate>(s)));

            // On the reverse direction, each item is paired with the parent Number so the tuple
            // map fills its WeightSetNumber; a set numbered "A" with two items yields (A, item1)
            // and (A, item2).
            CreateMap<WeightSet, WeightSetDataModel>()
                .ForMember(d => d.Number, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Type, o => o.MapFrom(s => s.Type.Name))
                .ForMember(d => d.Class, o => o.MapFrom(s => s.Class.Name))
                .ForMember(d => d.WeightSystem, o => o.MapFrom(s => s.WeightSystem.Name))
                .ReverseMap()
                .ForPath(d => d.Items, o => o.MapFrom(s => s.Items.Select(x => Tuple.Create(s.Number, x))));

            // The candidate is built by hand so that each item candidate gets WeightSetNumber from
            // the parent set. Items is then ignored so that AutoMapper does not overwrite that
            // list.
            CreateMap<WeightSetDataModel, WeightSetCandidate>()
                .ConstructUsing(s => new WeightSetCandidate
                {
                    CalibrationDueDate = s.CalibrationDueDate,
                    CalibrationLab = s.CalibrationLab,
                    CertificateNumber = s.CertificateNumber,
                    Class = s.Class,
                    Description1 = s.Description1,
                    Description2 = s.Description2,
                    IsImported = s.IsImported,
                    IsPrimary = s.IsPrimary,
                    IssueDate = s.IssueDate,
                    Number = s.Number,
                    Order = s.Order,
                    TotalCmvInGrams = s.TotalCmvInGrams,
                    TotalNominalInGrams = s.TotalNominalInGrams,
                    Type = s.Type,
                    WeightSystem = s.WeightSystem,
                    Items = s.Items.Select(d => new WeightSetItemCandidate
                    {
                        WeightSetNumber = s.Number,
                        Conventional = d.Conventional,
                        Number = d.Number,
                        Description = d.Description,
                        IsWeightBasket = d.IsWeightBasket,
                        MassUnitOfMeasure = d.MassUnitOfMeasure,
                        Nominal = d.Nominal,
                        Tolerance = d.Tolerance,
                        Uncertainty = d.Uncertainty,
                        ToleranceUnitOfMeasure = d.ToleranceUnitOfMeasure,
                        UncertaintyUnitOfMeasure = d.UncertaintyUnitOfMeasure,
                        NominalInGrams = d.NominalInGrams,
                        ConventionalInGrams = d.ConventionalInGrams,
                        UncertaintyInGrams = d.UncertaintyInGrams,
                        ToleranceInGrams = d.ToleranceInGrams
                    }).ToList().AsReadOnly()
                })
                .ForMember(d => d.Items, o => o.Ignore());

            CreateMap<WeightSetDataModel, Result<WeightSet, IValidationState>>()
                .ConstructUsing((s, c) => WeightSet.Create(c.Mapper.Map<WeightSetCandidate>(s)));

            CreateMap<WeightSetsEquipment, WeightSetsEquipmentDataModel>()
                .ReverseMap();

            // Each weight set goes through the WeightSetCandidate map above, so item set numbers
            // are filled in the same way here.
            CreateMap<WeightSetsEquipmentDataModel, WeightSetsEquipmentCandidate>()
                .ConstructUsing((s, c) => new WeightSetsEquipmentCandidate
                {
                    UseCmv = s.UseCmv,
                    WeightSets = s.WeightSets.Select(d => c.Mapper.Map<WeightSetCandidate>(d)).ToList().AsReadOnly()
                });

            // The whole equipment is validated through WeightSetsEquipment.Create on the assembled
            // candidate.
            CreateMap<WeightSetsEquipmentDataModel, Result<WeightSetsEquipment, IValidationState>>()
                .ConstructUsing((s, c) => WeightSetsEquipment.Create(c.Mapper.Map<WeightSetsEquipmentCandidate>(s)));

            CreateMap<AWICC.Persistence.Models.TestEquipment.TestEquipmentDataModel, Domain.Context.TestEquipments.Aggregates.TestEquipment>();
        }
    }
}
