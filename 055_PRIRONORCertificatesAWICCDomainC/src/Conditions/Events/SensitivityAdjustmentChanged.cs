using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Events;

/// <summary>
/// Sensitivity adjustment has changed domain event
/// </summary>
public sealed record SensitivityAdjustmentChanged (
    CertificateStage Stage,
    Maybe<SensitivityAdjustment> Adjustment
) : DomainEvent;
