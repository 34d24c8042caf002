/*
 * Domain event for resetting indications on a static test, carrying the reset indication data, the
 * test identifier and the audit reason, and tagged as a static eccentricity audit event.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;

public record StaticEccentricityIndicationRestartEvent
    (IEnumerable<ResetIndicationData> Indications, StaticTestId TestId, AuditReason Reason)
    : DomainEvent, IStaticEccentricityAuditEvent;
