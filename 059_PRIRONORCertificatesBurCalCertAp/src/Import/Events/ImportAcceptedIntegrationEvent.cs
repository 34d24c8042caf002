/*
 * Application event for an accepted import; ReferenceBuretteId is null when omitted.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Events;
public sealed record ImportAcceptedIntegrationEvent(long? ReferenceBuretteId = default)
    : IApplicationEvent;
