/*
 * Application event for a repeatability point's new range; Range is Numeric?, so a point may
 * report no range.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events
{
    public record RepeatabilityPointRangeChangedEvent : IApplicationEvent
    {
        public TestPointId PointId { get; init; }

        public Numeric? Range { get; init; }
    }
}
