/*
 * Application event record carrying a test point's new StdDev value as a Numeric.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

public record RepeatabilityPointStdDevChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }
    /// <summary>
    /// Null is allowed here.
    /// </summary>
    public Numeric? StdDev { get; init; }
}
