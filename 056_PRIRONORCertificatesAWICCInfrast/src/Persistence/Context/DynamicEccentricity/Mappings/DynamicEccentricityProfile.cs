/*
 * Registers AutoMapper maps, most of them two-way through ReverseMap, between the dynamic
 * eccentricity domain types and their persistence data models. These cover the test, setup,
 * execution, results, indication and observed error types. Two one-way maps link a certificate:
 * writing copies a collection of tests into the certificate's eccentricity test list, and reading
 * returns that list.
 */
using AutoMapper;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicEccentricity.Mappings
{
    public class DynamicEccentricityProfile : Profile
    {
        public DynamicEccentricityProfile()
        {
            RegisterDataModels();
        }

        private void RegisterDataModels()
        {
            // Takes its member settings from the base DynamicTestObservedError map instead of
            // repeating them.
            CreateMap<DynamicEccentricityObservedError, DynamicTestObservedErrorDataModel>()
                .IncludeBase<DynamicTestObservedError, DynamicTestObservedErrorDataModel>()
                .ReverseMap();

            // The domain Value is stored as Indication, and only the inner Id of the indication id
            // is stored. ReverseMap derives the opposite direction from these expressions.
            CreateMap<DynamicEccentricityTestIndication, DynamicEccentricityTestIndicationDataModel>()
                .ForMember(dest => dest.Indication, opt => opt.MapFrom(src => src.Value))
                .ForMember(dest => dest.Confirmed, opt => opt.MapFrom(src => src.Confirmed))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id.Id))
                .ForMember(dest => dest.Result, opt => opt.MapFrom(src => src.Result))
                .ReverseMap();

            CreateMap<DynamicEccentricityTestExecution, DynamicEccentricityTestExecutionDataModel>().ReverseMap();

            CreateMap<DynamicEccentricityTestResults, DynamicEccentricityTestResultsDataModel>().ReverseMap();

            CreateMap<DynamicEccentricityTestSetup, DynamicEccentricityTestSetupDataModel>().ReverseMap();

            // The aggregate's Id goes to TestId, not to a member named Id.
            CreateMap<DynamicEccentricityTest, DynamicEccentricityTestDataModel>()
                .ForMember(dest => dest.TestId, opt => opt.MapFrom(src => src.Id))
                .ReverseMap();

            CreateMap<ReadOnlyCollection<Domain.Context.DynamicEccentricity.Aggregates.DynamicEccentricityTest>, CertificateDataModel>()
                .ForMember(dest => dest.DynamicEccentricityTests, opt => opt.MapFrom(src => src));
            // The result is the certificate's own eccentricity test collection itself, not a copy
            // built from it.
            CreateMap<CertificateDataModel, ReadOnlyCollection<DynamicEccentricityTestDataModel>>()
                .ConstructUsing(s => s.DynamicEccentricityTests);
        }
    }
}
