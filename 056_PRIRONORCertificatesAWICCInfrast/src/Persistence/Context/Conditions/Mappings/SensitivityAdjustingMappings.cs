using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using AutoMapper;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;
using PRIRONOR.Certificates.Shared.Types;
using StageAdjustment = System.Collections.Generic.KeyValuePair<NorreRo.Common.Domain.Common.ValueObjects.CertificateStage,
    PRIRONOR.Certificates.Shared.Types.Lockable<CSharpFunctionalExtensions.Maybe<PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects.SensitivityAdjustment>>>;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Mappings;

/// <summary>
/// Maps the sensitivity adjusting, stored as one entry per stage: its lock and, when an adjustment
/// was made, the adjustment's fields.
/// </summary>
public sealed class SensitivityAdjustingMappings : Profile
{
    public SensitivityAdjustingMappings()
    {
        CreateMap<StageAdjustment, SensitivityAdjustmentDataModel>()
            .ForMember(d => d.Stage, o => o.MapFrom(s => s.Key))
            .ForMember(d => d.Locked, o => o.MapFrom(s => s.Value.Locked))
            .ForMember(d => d.AdjustmentMade, o => o.MapFrom(s => s.Value.Value.HasValue))
            .ForMember(d => d.External, o => o.MapFrom(s => s.Value.Value.HasValue && s.Value.Value.Value.External))
            .ForMember(d => d.WeightNote, o => o.MapFrom(s => s.Value.Value.HasValue ? s.Value.Value.Value.WeightNote : null));

        // The stored adjustment is rebuilt through SensitivityAdjustment.Create, so its rules run again.
        CreateMap<IReadOnlyCollection<SensitivityAdjustmentDataModel>, IReadOnlyDictionary<CertificateStage, Lockable<Maybe<SensitivityAdjustment>>>>()
            .ConvertUsing((s, _, c) => s.ToDictionary(a => c.Mapper.Map<CertificateStage>(a.Stage), a => Lockable.Create(a.AdjustmentMade
                ? Maybe.From(SensitivityAdjustment.Create(new SensitivityAdjustmentCandidate { External = a.External, WeightNote = a.WeightNote }).Value)
                : Maybe<SensitivityAdjustment>.None, a.Locked)));

        // The changed adjustment, as SensitivityAdjustmentChanged tells it.
        CreateMap<KeyValuePair<CertificateStage, Maybe<SensitivityAdjustment>>, SensitivityAdjustmentReadModel>()
            .ForMember(d => d.Stage, o => o.MapFrom(s => s.Key))
            .ForMember(d => d.AdjustmentMade, o => o.MapFrom(s => s.Value.HasValue))
            .ForMember(d => d.External, o => o.MapFrom(s => s.Value.HasValue && s.Value.Value.External))
            .ForMember(d => d.WeightNote, o => o.MapFrom(s => s.Value.HasValue ? s.Value.Value.WeightNote : null));

        // The stored stage's adjustment, without its lock; a stage without an entry comes as a default pair: no
        // stage, no adjustment.
        CreateMap<StageAdjustment, SensitivityAdjustmentReadModel>()
            .ConvertUsing((s, _, c) => c.Mapper.Map<SensitivityAdjustmentReadModel>(new KeyValuePair<CertificateStage, Maybe<SensitivityAdjustment>>(s.Key, s.Value.Value)));

        CreateMap<SensitivityAdjusting, SensitivityAdjustingDataModel>()
            .ReverseMap()
            .ForMember(d => d.Id, o => o.Ignore());

        // Only the SensitivityAdjusting member of the certificate is filled; the others stay as stored.
        CreateMap<SensitivityAdjusting, CertificateDataModel>()
            .ForMember(d => d.SensitivityAdjusting, o => o.MapFrom(s => s))
            .ForAllOtherMembers(o => o.Ignore());

        CreateMap<CertificateDataModel, SensitivityAdjustingDataModel>()
            .ConvertUsing(s => s.SensitivityAdjusting);
    }
}
