/*
 * Repeatability event reusing every member of PointLoadChangedEvent, adding none.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Events;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events
{
    public record RepeatabilityPointLoadChangedEvent : PointLoadChangedEvent;
}
