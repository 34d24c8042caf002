/*
 * Application event record giving a test point and its new tare value as a nullable RangedNumeric.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

public record RepeatabilityPointTareChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }
    public RangedNumeric? TareValue { get; init; }
}
