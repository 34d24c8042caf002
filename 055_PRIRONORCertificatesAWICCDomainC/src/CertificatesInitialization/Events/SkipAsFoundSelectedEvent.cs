using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Events
{
    /// <summary>
    /// Raised when the technician chooses to skip the As Found stage: what was recorded for it is dropped.
    /// </summary>
    public sealed record SkipAsFoundSelectedEvent : DomainEvent;
}
