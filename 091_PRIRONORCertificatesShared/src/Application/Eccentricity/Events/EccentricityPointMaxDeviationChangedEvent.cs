/*
 * Defines an application event reporting that a test point's maximum deviation changed, carrying
 * the point's identifier and the new value, which may be absent.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Domain.Common;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events
{
    public record EccentricityPointMaxDeviationChangedEvent : IApplicationEvent
    {
        public TestPointId PointId { get; init; }
        /// <summary>
        /// Nullable, so an event can carry no deviation value at all.
        /// </summary>
        public Numeric? MaxDeviation { get; init; }
    }
}
