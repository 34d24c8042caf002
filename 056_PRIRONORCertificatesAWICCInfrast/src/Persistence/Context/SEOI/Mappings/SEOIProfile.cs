/*
 * AutoMapper profile that maps the SEOI test domain objects to their persistence data models and
 * back. Each pair is registered with ReverseMap, so one configuration serves both reading and
 * writing. The last two maps connect a certificate data model to a read-only collection of tests.
 */
using System.Collections.ObjectModel;
using AutoMapper;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Enities;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI;
using PRIRONOR.Certificates.Shared.Types;
using SEOITest = PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates.SEOITest;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.SEOI.Mappings
{
    public class SEOIProfile : Profile
    {
        public SEOIProfile()
        {
            // The maps are registered in the constructor because AutoMapper reads a profile's
            // configuration when the profile is built.
            RegisterDataModels();
        }

        private void RegisterDataModels()
        {
            // Only a few members are mapped explicitly: the indication text comes from Value, the
            // nested Id.Id is flattened to Id, and the result is stored by its Name.
            CreateMap<SEOITestIndication, SEOITestIndicationDataModel>()
                .ForMember(dest => dest.Indication, opt => opt.MapFrom(src => src.Value))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id.Id))
                .ForMember(dest => dest.Result, opt => opt.MapFrom(src => src.Result.Name))
                .ReverseMap();

            CreateMap<SEOITestExecution, SEOITestExecutionDataModel>()
                .ReverseMap();

            CreateMap<SEOITestResults, SEOITestResultsDataModel>()
                .ForMember(dest => dest.Result, opt => opt.MapFrom(src => src.Result.Name))
                .ReverseMap();

            CreateMap<SEOITestSetup, SEOITestSetupDataModel>()
                .ReverseMap();

            // The aggregate's Id is written to TestId, since the two member names differ.
            CreateMap<SEOITest, SEOITestDataModel>()
                .ForMember(dest => dest.TestId, opt => opt.MapFrom(src => src.Id))
                .ReverseMap();

            CreateMap<SEOITestLoad, SEOITestLoadDataModel>()
                .ReverseMap();

            // A whole collection of tests maps onto the certificate model's SEOITests member.
            CreateMap<ReadOnlyCollection<SEOITest>, CertificateDataModel>()
                .ForMember(dest => dest.SEOITests, opt => opt.MapFrom(src => src))
                .ReverseMap();
            // SEOITests must not be null, because the ReadOnlyCollection constructor rejects a
            // null list.
            CreateMap<CertificateDataModel, ReadOnlyCollection<SEOITestDataModel>>()
                .ConstructUsing(c =>  new ReadOnlyCollection<SEOITestDataModel> (c.SEOITests))
                .ReverseMap();
        }
    }
}
