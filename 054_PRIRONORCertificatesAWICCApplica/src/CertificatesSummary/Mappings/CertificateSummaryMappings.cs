/*
 * Registers AutoMapper maps for the certificate summary context, and the constructor does all of
 * this through CreateMappings. The DTO-to-candidate maps run one way only and feed domain
 * operations such as the next calibration date update.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPerformedActionsDates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Mappings
{
    public class CertificateSummaryMappings : Profile
    {
        public CertificateSummaryMappings()
        {
            CreateMappings();
        }

        private void CreateMappings()
        {
            CreateMap<CertificateSummaryDto, CertificateSummaryCandidate>();
            CreateMap<OptionalRemarksDto, OptionalRemarksCandidate>();

            CreateMap<PerformedActionsDatesDto, PerformedActionsDatesCandidate>();
            // ReverseMap also registers PerformedActionsDatesDto to PerformedActionDates, so the
            // aggregate and the DTO convert in both directions.
            CreateMap<PerformedActionDates, PerformedActionsDatesDto>().ReverseMap();
        }
    }
}
