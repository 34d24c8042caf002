/*
 * Event reporting a new tare value for one linearity test point.
 */
namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events
{
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Types;

    public record LinearityPointTareChangedEvent :
        IApplicationEvent
    {
        public TestPointId PointId { get; init; }

        /// <summary>
        /// Nullable, so a handler must accept an event with no tare value.
        /// </summary>
        public RangedNumeric? TareValue { get; init; }
    }
}
