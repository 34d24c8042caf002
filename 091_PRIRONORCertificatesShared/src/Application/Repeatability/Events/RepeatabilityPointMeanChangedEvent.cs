/*
 * Application event announcing a repeatability test point's new mean; unlike the range and
 * assessment events, Mean is typed Numeric, not Numeric?.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events
{
    public record RepeatabilityPointMeanChangedEvent : IApplicationEvent
    {
        public TestPointId PointId { get; init; }

        public Numeric Mean { get; init; }
    }
}
