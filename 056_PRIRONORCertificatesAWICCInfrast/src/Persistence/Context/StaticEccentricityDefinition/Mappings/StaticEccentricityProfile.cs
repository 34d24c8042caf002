/*
 * Maps the static eccentricity domain objects to their persistence data models and back with
 * AutoMapper. Setup, execution and results map both ways by matching member names. Indications and
 * tests rename or flatten a few members, and the reverse maps take their direction from those
 * definitions. A collection of tests is wrapped into a certificate data model, and a certificate
 * is unwrapped into a read-only collection of test data models.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.StaticEccentricityDefinition.Mappings
{
    public class StaticEccentricityProfile : Profile
    {
        public StaticEccentricityProfile()
        {
            // Returning true for every field lets AutoMapper match fields of any visibility, not
            // only public ones as it does by default.
            ShouldMapField = c => true;

            CreateMap<StaticEccentricityTestSetup, StaticEccentricitySetupDataModel>().ReverseMap();

            CreateMap<StaticEccentricityIndication, StaticEccentricityIndicationDataModel>()
                    .ForMember(dest => dest.ErrorFromLoad, s => s.MapFrom(src => src.ErrorFromLoad))
                    .ForMember(dest => dest.IndicationId, s => s.MapFrom(src => src.Id.Id))
                    .ForMember(dest => dest.Result, s => s.MapFrom(src => src.Result.Name))
                    .ForMember(dest => dest.DeviationFromCenter, s => s.MapFrom(src => src.DeviationFromCenter))
                    .ForMember(dest => dest.Value, s => s.MapFrom(src => src.Value))
                    .ReverseMap()
                        .ForMember(dest => dest.Id, s => s.MapFrom(src => src.IndicationId));

            CreateMap<StaticEccentricityTestExecution, StaticEccentricityExecutionDataModel>().ReverseMap();

            CreateMap<StaticEccentricityTestResults, StaticEccentricityResultsDataModel>().ReverseMap();

            CreateMap<StaticEccentricityTest, StaticEccentricityDataModel>()
                .ForMember(dest => dest.TestId, opt => opt.MapFrom(src => src.Id))
                .ForMember(d => d.Setup, o => o.MapFrom(s => s.Setup))
                .ForMember(d => d.Execution, o => o.MapFrom(s => s.Execution))
                .ForMember(d => d.Results, o => o.MapFrom(s => s.Results))
                .ReverseMap(); ;


            // The whole collection becomes the certificate's StaticEccentricityTests, and each
            // element goes through the test map above.
            CreateMap<System.Collections.ObjectModel.ReadOnlyCollection<PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates.StaticEccentricityTest>, PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate.CertificateDataModel>()
                .ForMember(dest => dest.StaticEccentricityTests, opt => opt.MapFrom(src => src));
            // ConstructUsing makes the certificate's StaticEccentricityTests value itself the
            // destination instead of building a new collection member by member.
            CreateMap< PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate.CertificateDataModel, System.Collections.ObjectModel.ReadOnlyCollection<PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity.StaticEccentricityDataModel>>()
                        .ConstructUsing(c => c.StaticEccentricityTests);

        }
    }
}
