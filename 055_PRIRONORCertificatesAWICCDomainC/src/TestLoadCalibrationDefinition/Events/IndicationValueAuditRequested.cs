using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;

/// <summary>
/// Domain event triggered when a calibration indication value is adjusted.
/// Used to request an audit of the adjusted indication value.
/// </summary>
/// <param name="IndicationId">The unique identifier of the adjusted indication.</param>
/// <param name="NewValue">The new calibration value applied to the indication.</param>
public sealed record IndicationValueAuditRequested(
    IndicationId IndicationId, 
    RangedNumeric NewValue) : DomainEvent;
