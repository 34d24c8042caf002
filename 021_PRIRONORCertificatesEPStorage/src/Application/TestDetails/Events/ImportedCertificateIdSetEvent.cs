/*
 * Notification carrying the id of a certificate that was imported.
 */
using MediatR;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events
{
    public class ImportedCertificateIdSetEvent : INotification
    {
        public string ImportedCertificateId { get; init; }
    }
}
