/*
 * Notification sent when the external scale's readability changes; it carries the new value.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Events
{
    using MediatR;

    public class ExternalScaleReadabilityChangedEvent : INotification
    {
        public decimal Readability { get; set; }
    }
}
