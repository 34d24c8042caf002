/*
 * Application event record pairing a test point identifier with that point's new Numeric
 * requirement value.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

public record RepeatabilityPointRequirementChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }
    public Numeric Requirement { get; init; }
}
