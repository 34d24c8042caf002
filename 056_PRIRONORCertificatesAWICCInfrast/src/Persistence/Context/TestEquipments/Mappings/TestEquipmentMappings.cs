/*
 * Converts test equipment between the domain aggregate, its validation candidate, the certificate
 * persistence models and the spec-data read models, as an AutoMapper profile. To load, a data
 * model is copied by hand into a candidate, which TestEquipment.Create turns into a Result. To
 * save, the weight sets and the additional equipment set travel separately. Both are written into
 * the same CertificateDataModel.TestEquipment, the weight sets without AdditionalEquipment and the
 * set only into the nested AdditionalEquipment path, so neither save overwrites the other.
 */
using AutoMapper;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.TestEquipments.Mappings
{
    public class TestEquipmentMappings : Profile
    {
        public TestEquipmentMappings()
        {
            // With this on, a null source collection maps to null rather than to an empty
            // collection in every convention-built map of this profile.
            AllowNullCollections = true;

            // The additional equipment is stored by its own repository (AdditionalEquipmentSet):
            // saving the weight sets keeps it.
            CreateMap<TestEquipment, TestEquipmentDataModel>()
                .ForMember(d => d.AdditionalEquipment, o => o.Ignore());

            // The candidate is built entirely in ConstructUsing, and ForAllOtherMembers keeps
            // AutoMapper from then overwriting its members by convention. Each item takes
            // WeightSetNumber from its parent set's Number, so a set numbered A with three items
            // yields three item candidates all carrying A. Both levels are materialized with
            // ToList and wrapped read-only.
            CreateMap<TestEquipmentDataModel, TestEquipmentCandidate>()
                .ConstructUsing(s => new TestEquipmentCandidate
                {
                    Id = s.Id,
                    WeightSetsEquipment = new WeightSetsEquipmentCandidate
                    {
                        WeightSets = s.WeightSetsEquipment.WeightSets.Select(d
                        => new WeightSetCandidate
                        {
                            CalibrationDueDate = d.CalibrationDueDate,
                            CalibrationLab = d.CalibrationLab,
                            CertificateNumber = d.CertificateNumber,
                            Class = d.Class,
                            Description1 = d.Description1,
                            Description2 = d.Description2,
                            IsImported = d.IsImported,
                            IsPrimary = d.IsPrimary,
                            IssueDate = d.IssueDate,
                            Number = d.Number,
                            Order = d.Order,
                            TotalCmvInGrams = d.TotalCmvInGrams,
                            TotalNominalInGrams = d.TotalNominalInGrams,
                            Type = d.Type,
                            WeightSystem = d.WeightSystem,
                            Items = d.Items.Select(e =>
                            new WeightSetItemCandidate
                            {
                                WeightSetNumber = d.Number,
                                Conventional = e.Conventional,
                                Number = e.Number,
                                Description = e.Description,
                                IsWeightBasket = e.IsWeightBasket,
                                MassUnitOfMeasure = e.MassUnitOfMeasure,
                                ToleranceUnitOfMeasure = e.ToleranceUnitOfMeasure,
                                UncertaintyUnitOfMeasure = e.UncertaintyUnitOfMeasure,
                                Nominal = e.Nominal,
                                Tolerance = e.Tolerance,
                                Uncertainty = e.Uncertainty,
                                NominalInGrams = e.NominalInGrams,
                                ConventionalInGrams = e.ConventionalInGrams,
                                UncertaintyInGrams = e.UncertaintyInGrams,
                                ToleranceInGrams = e.ToleranceInGrams
                            }).ToList().AsReadOnly()
                        }).ToList().AsReadOnly(),
                        UseCmv = s.WeightSetsEquipment.UseCmv,
                        StoreForNextCertificate = s.WeightSetsEquipment.StoreForNextCertificate
                    }
                })
                .ForAllOtherMembers(d => d.Ignore());

            // Asking for this Result type runs the data model through the candidate map above and
            // returns whatever TestEquipment.Create gives for that candidate, so the caller
            // receives the creation outcome rather than an aggregate.
            CreateMap<TestEquipmentDataModel, Result<TestEquipment, IValidationState>>()
                .ConstructUsing((s, c) => TestEquipment.Create(c.Mapper.Map<TestEquipmentCandidate>(s)));

            // Returns the certificate's own TestEquipment instance, null when it has none, instead
            // of building a copy.
            CreateMap<CertificateDataModel, TestEquipmentDataModel>().ConvertUsing(c => c.TestEquipment);

            // Only TestEquipment is filled, through the TestEquipment to TestEquipmentDataModel
            // map, which skips AdditionalEquipment; every other certificate member is ignored.
            CreateMap<TestEquipment, CertificateDataModel>()
                .ForMember(c => c.TestEquipment, opt => opt.MapFrom(x => x))
                .ForAllOtherMembers(x => x.Ignore());

            // The forward direction pulls EquipmentSet out of the nested AdditionalEquipment.
            // ForAllOtherMembers follows ReverseMap, so it applies to the reverse map, which fills
            // only members ReverseMap derives.
            CreateMap<TestEquipmentDataModel, AdditionalEquipmentSet>()
                    .ForMember(d => d.EquipmentSet, o => o.MapFrom(s => s.AdditionalEquipment.EquipmentSet))
                    .ReverseMap()
                    .ForAllOtherMembers(x => x.Ignore());

            // A certificate without test equipment has no additional equipment yet.
            CreateMap<CertificateDataModel, AdditionalEquipmentSetDataModel>()
                    .ConvertUsing(c => c.TestEquipment == null ? null : c.TestEquipment.AdditionalEquipment);

            // Writes the set's EquipmentSet and StoreForNextCertificate into the nested
            // TestEquipment.AdditionalEquipment path and ignores all other certificate members.
            CreateMap<AdditionalEquipmentSet, CertificateDataModel>()
                .ForPath(c => c.TestEquipment.AdditionalEquipment.EquipmentSet, opt
                    => opt.MapFrom(x => x.EquipmentSet ?? null))
                .ForPath(c => c.TestEquipment.AdditionalEquipment.StoreForNextCertificate, opt
                    => opt.MapFrom(x => x.StoreForNextCertificate))
                .ForAllOtherMembers(x => x.Ignore());

            // The equipment type is stored as its Name string.
            CreateMap<AdditionalEquipment, AdditionalEquipmentDataModel>()
                .ForMember(d => d.EquipmentType, o => o.MapFrom(s => s.EquipmentType.Name))
                .ReverseMap();

            CreateMap<AdditionalEquipmentSetDataModel, AdditionalEquipmentSet>();

            // Registers conversion in both directions between an equipment type and a string.
            CreateMap<AdditionalEquipmentType, string>().ReverseMap();

            // Spec-data models map to their read models by member-name convention.
            CreateMap<AdditionalEquipmentSetSpecData, AdditionaEquipmentSetSpecDataReadModel>();
            CreateMap<AdditionalEquipmentSpecData, AdditionalEquipmentSpecDataReadModel>();
        }
    }
}
