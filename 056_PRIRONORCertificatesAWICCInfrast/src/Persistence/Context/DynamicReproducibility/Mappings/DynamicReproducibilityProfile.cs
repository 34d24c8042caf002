/*
 * Registers the AutoMapper maps that turn dynamic reproducibility tests and their parts into
 * persistence data models and back, and that turn a setup read model into a setup candidate. The
 * constructor runs all three registration groups when the profile is built. The
 * collection-to-certificate maps depend on the per-test maps in RegisterDomainModels to convert
 * each element of the list.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicReproducibility.Mappings
{
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicReproducibility;
    using AutoMapper;
    using System.Collections.ObjectModel;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Entities;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.ValueObjects;

    public class DynamicReproducibilityProfile : Profile
    {
        public DynamicReproducibilityProfile()
        {
            RegisterDomainModels();
            RegisterReadModels();
            RegisterDataModels();
        }

        private void RegisterDataModels()
        {
            // The whole source collection becomes the certificate's DynamicReproducibilityTests,
            // and each element is converted with the test map registered in RegisterDomainModels.
            CreateMap<ReadOnlyCollection<DynamicReproducibilityTest>, CertificateDataModel>().ForMember(dest => dest.DynamicReproducibilityTests, opt => opt.MapFrom(src => src)).ReverseMap();
            // ConstructUsing wraps the certificate's existing test list in a read-only view
            // instead of copying it; the ReadOnlyCollection constructor throws if that list is
            // null.
            CreateMap<CertificateDataModel, ReadOnlyCollection<DynamicReproducibilityTestDataModel>>().ConstructUsing(c => new ReadOnlyCollection<DynamicReproducibilityTestDataModel>(c.DynamicReproducibilityTests)).ReverseMap();
        }

        private void RegisterReadModels()
        {
            CreateMap<DynamicTestInitialSetupDataReadModel, DynamicReproducibilityTestSetupCandidate>();
        }

        private void RegisterDomainModels()
        {
            // The domain indication's Id is a wrapper, so its inner Id value is what gets stored
            // as the data model's Id.
            CreateMap<DynamicReproducibilityTestIndication, DynamicReproducibilityTestIndicationDataModel>().ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id.Id)).ReverseMap();
            CreateMap<DynamicReproducibilityTestSetup, DynamicReproducibilityTestSetupDataModel>().ReverseMap();
            CreateMap<DynamicReproducibilityTestExecution, DynamicReproducibilityTestExecutionDataModel>().ReverseMap();
            CreateMap<DynamicReproducibilityTestResults, DynamicReproducibilityTestResultsDataModel>().ReverseMap();
            // The domain test's Id is stored in the data model's TestId.
            CreateMap<DynamicReproducibilityTest, DynamicReproducibilityTestDataModel>().ForMember(dest => dest.TestId, opt => opt.MapFrom(src => src.Id)).ReverseMap();
        }
    }
}
