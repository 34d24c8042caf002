using System.Collections.Generic;
using System.Collections.ObjectModel;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.CorrectionFactors;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.CorrectionFactors.Mappings
{
    /// <summary>
    /// Maps the correction factors (one per lane and conveyor) between the domain, the certificate's
    /// CorrectionFactors and their read models; the identity is stored as lane and conveyor numbers.
    /// </summary>
    public sealed class CorrectionFactorProfile : Profile
    {
        public CorrectionFactorProfile()
        {
            CreateMap<CorrectionFactorIndication, CorrectionFactorIndicationDataModel>()
                .ReverseMap();

            CreateMap<CorrectionFactor, CorrectionFactorDataModel>()
                .ForMember(d => d.LaneNumber, o => o.MapFrom(s => s.Id.LaneNumber))
                .ForMember(d => d.ConveyorNumber, o => o.MapFrom(s => s.Id.ConveyorNumber));

            CreateMap<CorrectionFactorDataModel, CorrectionFactor>()
                .ForMember(d => d.Id, o => o.MapFrom(s => CorrectionFactorIdentity.Create(s.LaneNumber, s.ConveyorNumber).Value));

            // Only the certificate's CorrectionFactors are written; its other members keep their values.
            CreateMap<ReadOnlyCollection<CorrectionFactor>, CertificateDataModel>()
                .ForMember(d => d.CorrectionFactors, o => o.MapFrom(s => s))
                .ForAllOtherMembers(o => o.Ignore());

            CreateMap<CertificateDataModel, ReadOnlyCollection<CorrectionFactorDataModel>>()
                .ConstructUsing(c => new ReadOnlyCollection<CorrectionFactorDataModel>(c.CorrectionFactors ?? new List<CorrectionFactorDataModel>().AsReadOnly()));

            CreateMap<CorrectionFactor, CorrectionFactorReadModel>();
            CreateMap<CorrectionFactorIdentity, CorrectionFactorIdentityReadModel>();
            CreateMap<CorrectionFactorIndication, CorrectionFactorIndicationReadModel>();
        }
    }
}
