// The certificate remarks maps of MethodSelectionMappings, moved here unchanged: they wait on 055's
// MethodSelectionCertificateRemarks aggregate and its reason value objects.
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MethodSelections.DataModels;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Device;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MethodSelections.Mappings
{
    using AutoMapper;

    public class MethodSelectionCertificateRemarksMappings : Profile
    {
        public MethodSelectionCertificateRemarksMappings()
        {
            #region METHOD SELECTION CERTIFICATE REMARKS: Domain -> Candidate Mapping(s)

            // Remarks are read straight from the certificate's own member, without building a new
            // object.
            CreateMap<CertificateDataModel, MethodSelectionCertificateRemarksDataModel>().ConvertUsing(s => s.MethodSelectionCertificateRemarks);

            // Reason types are stored by their Name. ReverseMap relies on the string-to-reason
            // maps further down to turn each stored name back into a reason object.
            CreateMap<MethodSelectionCertificateRemarks, MethodSelectionCertificateRemarksDataModel>()
                .ForMember(src => src.EccentricityTestReason,
                    opt => opt.MapFrom(dest => dest.EccentricityTestReason.Name))
                .ForMember(src => src.ReproducibilityTestReason,
                    opt => opt.MapFrom(dest => dest.ReproducibilityTestReason.Name))
                .ForMember(src => src.NotAllConveyorsSelectedReason,
                    opt => opt.MapFrom(dest => dest.NotAllConveyorsSelectedReason.Name))
                
                .ReverseMap();
            
            // Writes only the remarks member of the certificate; all other members are ignored so
            // the rest of an existing certificate is kept.
            CreateMap<MethodSelectionCertificateRemarks, CertificateDataModel>()
                .ForMember(dest => dest.MethodSelectionCertificateRemarks, opt => opt
                    .MapFrom(src => src))
                .ForAllOtherMembers(c=>c.Ignore());
            #endregion

            #region CERTIFICATE REMARKS: Strings => LegalReasons

            // Used when reversing the remarks map: each stored name becomes a reason object whose
            // Name is that string.
            CreateMap<string, NoEccentricityTestReason>()
                .ForMember(dest => dest.Name,
                    o => o.MapFrom(src => src));

            CreateMap<string, NoReproducibilityTestReason>()
                .ForMember(dest => dest.Name,
                    o => o.MapFrom(src => src));

            CreateMap<string, NotAllConveyorsSelectedReason>()
                .ForMember(dest => dest.Name,
                    o => o.MapFrom(src => src));
            #endregion
        }
    }
}
