/*
 * Reuses the shared certificate-canceled event as an application event without adding members, and
 * being sealed, it cannot be derived further.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Events;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;

public sealed record AwiccCertificateCancelledEvent : CertificateCanceledEvent, IApplicationEvent;
