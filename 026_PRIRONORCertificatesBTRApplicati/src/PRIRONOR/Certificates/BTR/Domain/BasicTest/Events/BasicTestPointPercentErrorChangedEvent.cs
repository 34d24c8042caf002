/*
 * Application event that reports a changed percent error for one test point on one device; the
 * percent error may be null.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.BasicTest.Events
{
    public record BasicTestPointPercentErrorChangedEvent : IApplicationEvent
    {
        public TestPointId PointId { get; init; }

        public DeviceId DeviceId { get; init; }

        public Numeric? PercentError { get; init; }
    }
}
