/*
 * Event reporting that a linearity test now has a different number of points, keyed by test rather
 * than by point.
 */
namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events
{
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Types;

    public record LinearityPointsNumberChangedEvent :
        IApplicationEvent
    {
        public TestId TestId { get; init; }

        public int PointsCount { get; init; }
    }
}
