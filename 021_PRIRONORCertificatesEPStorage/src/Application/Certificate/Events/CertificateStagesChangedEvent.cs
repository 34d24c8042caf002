/*
 * MediatR notification carrying the certificate stages that should replace the stored ones.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events
{
    public class CertificateStagesChangedEvent : INotification
    {
        public CertificateStages Stages { get; set; }
    }
}
