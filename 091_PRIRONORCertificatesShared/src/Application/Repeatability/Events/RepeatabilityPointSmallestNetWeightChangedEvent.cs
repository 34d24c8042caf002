/*
 * Application event record carrying a test point's new smallest net weight as a RangedNumeric.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

public record RepeatabilityPointSmallestNetWeightChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }
    /// <summary>
    /// Nullable, so the event can carry no value.
    /// </summary>
    public RangedNumeric? SmallestNetWeight { get; init; }
}
