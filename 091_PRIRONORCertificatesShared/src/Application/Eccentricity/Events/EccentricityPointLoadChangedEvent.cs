/*
 * Gives eccentricity point load changes their own event type, inheriting every member of
 * PointLoadChangedEvent unchanged.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity;
using PRIRONOR.Certificates.Shared.Domain.Common;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events
{
    public record EccentricityPointLoadChangedEvent : PointLoadChangedEvent
    {
    }
}
