/*
 * Tells AutoMapper how performance-verification aggregates, question panels and questions convert
 * to and from their data models, and how spec data becomes question read models. The aggregate is
 * stored inside a certificate data model. Writing fills only that certificate's
 * performance-verification section, and reading takes that section back out before mapping it to
 * the aggregate.
 */
using AutoMapper;

using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.PerformanceVerification;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.PerformanceVerifications.Mappings
{
    public sealed class PerformanceVerificationMappings : Profile
    {
        public PerformanceVerificationMappings()
        {

            CreateMap<PerformanceVerification, PerformanceVerificationDataModel>().ReverseMap();

            // Only the PerformanceVerification member is filled, from the whole aggregate through
            // the map above. Every other certificate member is ignored, so mapping onto an
            // existing certificate leaves its other sections as they were.
            CreateMap<PerformanceVerification, CertificateDataModel>()
                .ForMember(d => d.PerformanceVerification, o =>
                {
                    o.MapFrom(s => s);
                })
                .ForAllOtherMembers(c =>
                {
                    c.Ignore();
                });

            // Returns the nested section itself, so the result is null when the certificate holds
            // none.
            CreateMap<CertificateDataModel, PerformanceVerificationDataModel>()
                .ConvertUsing(s => s.PerformanceVerification);

            CreateMap<PerformanceVerificationQuestionPanelDataModel, PerformanceVerificationQuestionPanel>().ReverseMap();

            CreateMap<PerformanceVerificationQuestionDataModel, PerformanceVerificationQuestion>().ReverseMap();

            // The spec-data maps run one way only, because read models are never written back.
            CreateMap<PerformanceVerificationQuestionSpecData, PerformanceVerificationQuestionReadModel>();

            CreateMap<PerformanceVerificationSpecData, PerformanceVerificationQuestionsReadModel>();

        }
    }
}
