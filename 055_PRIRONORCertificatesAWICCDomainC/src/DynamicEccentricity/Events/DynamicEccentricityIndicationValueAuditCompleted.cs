using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events
{
    /// <summary>
    /// Audit event raised when an indication value audit completes for a dynamic eccentricity test,
    /// carrying the test id, the band side and the base audit event.
    /// </summary>
    public sealed record DynamicEccentricityIndicationValueAuditCompleted(
        CertificateTestId TestId,
        bool IsLeftBand,
        IndicationValueAuditCompleted Base
    ) : IndicationValueAuditCompleted(Base), IDynamicEccentricityAuditEvent;
}
