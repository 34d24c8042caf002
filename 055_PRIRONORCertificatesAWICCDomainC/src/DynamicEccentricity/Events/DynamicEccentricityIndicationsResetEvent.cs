/*
 * Domain event recording that a dynamic eccentricity test's indications on one band, left or
 * right, were reset, with the test id, the reset indication data and the audit reason.
 */
using System.Collections.Generic;

using PRIRONOR.Certificates.DDD.Core.Domain.Base;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events
{
    public record DynamicEccentricityIndicationsResetEvent(
        IEnumerable<ResetIndicationData> Indications,
        bool IsLeftBand,
        CertificateTestId TestId,
        AuditReason Reason
    ) : DomainEvent, IDynamicEccentricityAuditEvent;
}
