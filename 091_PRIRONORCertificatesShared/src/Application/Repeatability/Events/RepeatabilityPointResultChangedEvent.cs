/*
 * Application event record reporting the TestResult now assigned to a test point, with both
 * properties init-only.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

public record RepeatabilityPointResultChangedEvent : IApplicationEvent
{
    public TestPointId PointId { get; init; }
    public TestResult Result { get; init; }
}
