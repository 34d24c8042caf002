/*
 * Translates condition data between domain, persistence, read and spec shapes using AutoMapper. A
 * single condition's Id is stored as Stage, and Stage is mapped back to Id. A certificate holds
 * its conditions in its Conditions member. Certificate-level maps wrap or unwrap that list and
 * reuse the single-condition maps for each element.
 */
using System.Collections.ObjectModel;
using AutoMapper;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Mappings;

public sealed class ConditionsProfile : Profile
{
    public ConditionsProfile()
    {
        // Id and Stage are paired explicitly in each direction, so the domain identifier survives
        // a round trip through the stored model.
        CreateMap<ConditionEssence, ConditionsDataModel>()
            .ForMember(dest => dest.Stage,
                opt => opt.MapFrom(src => src.Id))
            .ReverseMap()
            .ForMember(dest => dest.Id,
                opt => opt.MapFrom(src => src.Stage));

        // ReadModel mapping
        CreateMap<ConditionEssence, ConditionsReadModel>();

        //Домен -> DataModel
        CreateMap<ReadOnlyCollection<ConditionEssence>, CertificateDataModel>()
            .ForMember(d => d.Conditions,
                o => o.MapFrom(s => s))
            .ForAllOtherMembers(o => o.Ignore());

        //DataModel -> Домен
        CreateMap<CertificateDataModel, ReadOnlyCollection<ConditionEssence>>();

        // Conditions must be non-null here, because the ReadOnlyCollection constructor rejects
        // null.
        CreateMap<CertificateDataModel, ReadOnlyCollection<ConditionsDataModel>>()
            .ConstructUsing(c =>
                new ReadOnlyCollection<ConditionsDataModel>(c.Conditions))
            .ReverseMap();

        CreateMap<ConditionEssence, ConditionsSpecData>()
            .ReverseMap();
    }
}
