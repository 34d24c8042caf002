/*
 * Static eccentricity variant of the indication value audit event, copying an existing base event
 * and adding the static test identifier.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;

public sealed record StaticEccentricityIndicationValueAuditCompleted(StaticTestId TestId, IndicationValueAuditCompleted Base)
    : IndicationValueAuditCompleted(Base), IStaticEccentricityAuditEvent;
