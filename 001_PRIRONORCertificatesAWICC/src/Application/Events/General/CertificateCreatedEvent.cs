/*
 * Notification wrapping an AwiccDto, delivered to handlers through MediatR's notification
 * pipeline.
 */
using PRIRONOR.Certificates.AWICC.Application.Dtos;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Events.General
{
    public class CertificateCreatedEvent : INotification
    {
        public AwiccDto Awicc { get; set; }
    }
}
