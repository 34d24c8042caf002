/*
 * Event giving one linearity test point its new tolerance.
 */
namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events
{
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Types;

    public record LinearityPointToleranceChangedEvent :
        IApplicationEvent
    {
        public TestPointId PointId { get; init; }

        /// <summary>
        /// Not nullable, unlike the tare value in the tare event.
        /// </summary>
        public Numeric Tolerance { get; init; }
    }
}
