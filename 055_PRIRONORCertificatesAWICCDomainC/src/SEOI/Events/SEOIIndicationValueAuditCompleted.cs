/*
 * SEOI audit event for a completed indication value audit, pairing the static test id with the
 * extended base event.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Events;

public record SEOIIndicationValueAuditCompleted(StaticTestId TestId, IndicationValueAuditCompleted Base) : IndicationValueAuditCompleted(Base), ISEOIAuditEvent;
