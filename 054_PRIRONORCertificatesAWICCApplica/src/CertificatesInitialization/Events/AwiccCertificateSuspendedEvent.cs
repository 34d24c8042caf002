/*
 * Reuses the shared certificate-suspended event as an application event with no added members; the
 * suspend handler dispatches it after a successful suspension.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;

public record AwiccCertificateSuspendedEvent : CertificateSuspendedEvent, IApplicationEvent
{
}
