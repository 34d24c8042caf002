/*
 * Application event record for a test point's tare vessel, sent as separate Id and Description
 * strings.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

public record RepeatabilityPointTareVesselChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }
    /// <summary>
    /// Both strings are nullable, so either may be absent.
    /// </summary>
    public string? Id { get; init; }
    public string? Description { get; init; }
}
