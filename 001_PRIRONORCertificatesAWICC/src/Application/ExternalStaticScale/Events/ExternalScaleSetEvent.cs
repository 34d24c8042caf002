/*
 * Notification announcing that the external scale was set; it carries the scale as a DTO.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Events
{
    using Dtos.Tests.Static;
    using MediatR;

    public class ExternalScaleSetEvent : INotification
    {
        public ExternalScaleDto ExternalScale { get; set; }
    }
}
