/*
 * Domain event naming a suspended certificate by CertificateId, which stays null unless set in the
 * initializer.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Domain.Certificate.Events
{
    public record CertificateSuspendedEvent : DomainEvent
    {
        public CertificateId CertificateId { get; init; } = null!;
    }
}
