/*
 * Immutable MediatR notification carrying the order number to store on a certificate.
 */
using MediatR;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events
{
    public record CertificateOrderNumberSetEvent(string OrderNumber) : INotification;
}
