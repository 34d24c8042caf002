/*
 * Application event reporting a new minimum weight for the repeatability test point named by
 * PointId; MinimumWeight is typed Numeric, not Numeric?.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events
{
    public record RepeatabilityPointMinWeightChangedEvent : IApplicationEvent
    {
        public TestPointId PointId { get; init; }

        public Numeric MinimumWeight { get; init; }
    }
}
