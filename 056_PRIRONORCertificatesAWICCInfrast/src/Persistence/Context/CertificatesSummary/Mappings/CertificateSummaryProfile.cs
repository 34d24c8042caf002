/*
 * Registers AutoMapper maps that move certificate summary data between domain aggregates and
 * persistence models. Several maps pull the summary, or its performed-action dates, out of a
 * CertificateDataModel. Others push a domain value into that model's nested CertificateSummary and
 * ignore every other member, so a summary or its dates can be saved or read through the
 * certificate model. The remaining maps copy like-shaped types in both directions.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.CertificatesSummary.Mappings
{
    public class CertificateSummaryProfile : Profile
    {
        public CertificateSummaryProfile()
        {
            RegisterModels();
        }

        /// <summary>
        /// Maps are only registered here. The technician map joins the first and last name with a
        /// space and then trims. For example, FirstName "Ann" with an empty LastName gives "Ann"
        /// rather than "Ann ".
        /// </summary>
        private void RegisterModels()
        {
            // A statement is held as a plain string. Mapping sets Name from that string, and the
            // reverse map rebuilds the string from Name.
            CreateMap<string, CertificateStatement>()
                .ForMember(src => src.Name, opt => opt.MapFrom(src => src))
                .ReverseMap()
                .ConstructUsing(src => src.Name);

            // Reading a summary from a certificate model returns its nested CertificateSummary as
            // it is, so a certificate without one yields null.
            CreateMap<CertificateDataModel, CertificateSummaryDataModel>()
                .ConvertUsing(src => src.CertificateSummary);

            // line below is required to include CertificateSummary into data operation
            CreateMap<Domain.Context.CertificatesSummary.Aggregates.CertificateSummary, CertificateDataModel>()
                .ForMember(dest => dest.CertificateSummary, opt => opt.MapFrom(src => src))
                .ForAllOtherMembers(x => x.Ignore());

            // Two flags that sit under PrintoutOptions in the data model are flattened onto the
            // aggregate. All other members map by matching names.
            CreateMap<CertificateSummaryDataModel, Domain.Context.CertificatesSummary.Aggregates.CertificateSummary>()
                .ForMember(d => d.ProvideCustomerMIDAssessment, o => o.MapFrom(s => s.PrintoutOptions.ProvideCustomerMIDAssessment))
                .ForMember(d => d.DisplayBeltSpeedWarning, o => o.MapFrom(s => s.PrintoutOptions.DisplayBeltSpeedWarning))
                .ReverseMap();

            CreateMap<OptionalRemarksDataModel, OptionalRemarks>().ReverseMap();
            CreateMap<PerformedActionDatesDataModel, PerformedActionDates>().ReverseMap();

            // Dates written through a certificate model land in its nested summary. Every other
            // certificate member is ignored, so it keeps its value on an existing destination.
            CreateMap<PerformedActionDates, CertificateDataModel>()
                .ForPath(dest => dest.CertificateSummary.PerformedActionDates, opt => opt.MapFrom(src => src))
                .ForAllOtherMembers(x => x.Ignore());

            // Only the dates of an existing summary model are replaced, and the rest of it stays
            // as it was.
            CreateMap<PerformedActionDates, CertificateSummaryDataModel>()
                .ForMember(dest => dest.PerformedActionDates, opt => opt.MapFrom(src => src))
                .ForAllOtherMembers(c => c.Ignore());

            // The dates are read from the certificate's nested summary, where they are written.
            CreateMap<CertificateDataModel, PerformedActionDatesDataModel>()
                .ConvertUsing(src => src.CertificateSummary == null ? null : src.CertificateSummary.PerformedActionDates);

            // The printout's technician and service tool: the technician's id is not the
            // certificate's, which stays.
            CreateMap<TechnicianInfoDto, CertificateDataModel>()
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.TechnicianFullName, opt => opt.MapFrom(src => (src.FirstName + " " + src.LastName).Trim()));
        }
    }
}
