/*
 * Configures AutoMapper maps between the static repeatability domain objects and their persistence
 * data models, all registered when the profile is constructed. Most pairs are two-way through
 * ReverseMap and rely on member names matching. Explicit members cover the places where names or
 * shapes differ, such as the indication's nested id and its result name. A read-only collection of
 * tests maps into a certificate data model. A certificate data model maps back to its collection
 * of test data models, and the last map turns each of those into a domain test.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.StaticRepeatability.Mappings
{
    public class StaticRepeatabilityProfile : Profile
    {
        public StaticRepeatabilityProfile()
        {
            RegisterDataModels();
        }

        private void RegisterDataModels()
        {
            // Going forward, the nested Id.Id and Result.Name are flattened into IndicationId and
            // the Result string. In reverse, IndicationId is mapped back to Id, and the remaining
            // members are matched by name.
            CreateMap<StaticRepeatabilityIndication, StaticRepeatabilityTestIndicationDataModel>()
                .ForMember(dest => dest.ErrorFromLoad, s => s.MapFrom(src => src.ErrorFromLoad))
                .ForMember(dest => dest.IndicationId, s => s.MapFrom(src => src.Id.Id))
                .ForMember(dest => dest.Result, s => s.MapFrom(src => src.Result.Name))
                .ForMember(dest => dest.Value, s => s.MapFrom(src => src.Value))
                .ReverseMap()
                .ForMember(dest => dest.Id, s => s.MapFrom(src => src.IndicationId));

            CreateMap<StaticRepeatabilityTest, StaticRepeatabilityTestDataModel>()
                .ForMember(dest => dest.TestId, opt => opt.MapFrom(src => src.Id))
                .ReverseMap();

            CreateMap<StaticRepeatabilityTestId, StaticRepeatabilityTestIdDataModel>()
                .ReverseMap();

            CreateMap<StaticRepeatabilityTestSetup, StaticRepeatabilityTestSetupDataModel>()
                .ReverseMap();

            CreateMap<StaticRepeatabilityTestExecution, StaticRepeatabilityTestExecutionDataModel>()
                .ReverseMap();

            CreateMap<StaticRepeatabilityTestResult, StaticRepeatabilityTestResultsDataModel>()
                .ReverseMap();

            // The entire source collection becomes the certificate's StaticRepeatabilityTests,
            // with each element mapped by the test map above. Other certificate members are left
            // to AutoMapper's conventions.
            CreateMap<ReadOnlyCollection<StaticRepeatabilityTest>, CertificateDataModel>()
                .ForMember(dest => dest.StaticRepeatabilityTests, opt => opt.MapFrom(src => src));

            // ConstructUsing takes the certificate's StaticRepeatabilityTests value as the
            // destination object itself, rather than creating a new collection.
            CreateMap<CertificateDataModel, ReadOnlyCollection<StaticRepeatabilityTestDataModel>>()
                .ConstructUsing(c => c.StaticRepeatabilityTests);

            // Each member of the domain test is named explicitly. TestId feeds Id, and the nested
            // Setup, Execution and Results are resolved through the data-model maps registered
            // above.
            CreateMap<StaticRepeatabilityTestDataModel, StaticRepeatabilityTest>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.TestId))
                .ForMember(d => d.Setup, o => o.MapFrom(s => s.Setup))
                .ForMember(d => d.Execution, o => o.MapFrom(s => s.Execution))
                .ForMember(d => d.Results, o => o.MapFrom(s => s.Results))
                .ForMember(d => d.IsCompleted, o => o.MapFrom(s => s.IsCompleted))
                .ForMember(d => d.TestSentToAWI, o => o.MapFrom(s => s.TestSentToAWI));

        }
    }
}
