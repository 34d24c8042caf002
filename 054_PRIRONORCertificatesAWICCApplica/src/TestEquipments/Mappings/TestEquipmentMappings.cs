/*
 * Registers the AutoMapper conversions between the AWICC test-equipment domain types, their
 * candidate types, spec-data read models and shared DTOs. Most members map by matching names.
 * Explicit ForMember rules cover the fields whose names differ. Several pairs are registered in
 * both directions through ReverseMap.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Mappings
{
    using AutoMapper;
    using CertificatesInitialization.Commands.AddInitialCertificateData;
    using Domain.Context.TestEquipments.Aggregates;
    using Domain.Context.TestEquipments.Candidates;
    using Domain.Context.TestEquipments.ReadModels;
    using NorreRo.Common.Application.AdditionalEquipment.Dtos;
    using Shared.Application.Equipment.Dtos;

    public class TestEquipmentMappings : Profile
    {
        public TestEquipmentMappings()
        {
            // With this set, a null source collection maps to a null destination collection
            // instead of an empty one, so callers must handle null equipment lists.
            this.AllowNullCollections = true;

            // The command carries the device identifier as ArmDeviceId, and this rule makes it the
            // candidate's Id.
            CreateMap<AddInitialCertificateDataCommand, TestEquipmentCandidate>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.ArmDeviceId));

            CreateMap<EquipmentDto, AdditionalEquipmentCandidate>()
                .ForMember(d => d.EquipmentType, o => o.MapFrom(s => s.Type));

            // The domain EquipmentType is a richer value, and only its Name is written into the
            // DTO's Type.
            CreateMap<Domain.Context.TestEquipments.ValueObjects.AdditionalEquipment, EquipmentDto>()
                .ForMember(d => d.Type, o => o.MapFrom(s => s.EquipmentType.Name))
                .ReverseMap();

            CreateMap<AdditionalEquipmentSet, AdditionalEquipmentSetDto>()
                .ReverseMap();

            CreateMap<AdditionalEquipmentSetDto, AdditionalEquipmentSetCandidate>()
                .ReverseMap();

            CreateMap<AdditionaEquipmentSetSpecDataReadModel, AdditionalEquipmentSetDto>();

            // Unlike the domain map above, the read model's EquipmentType goes straight into Type
            // without taking a Name.
            CreateMap<AdditionalEquipmentSpecDataReadModel, EquipmentDto>()
                .ForMember(d => d.Type, o => o.MapFrom(s => s.EquipmentType));
        }
    }
}
