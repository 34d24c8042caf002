/*
 * Domain event, also marked as an SEOI audit event, listing the indications reset on a static test
 * and the audit reason.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Events;

public record SEOIIndicationsResetEvent(IEnumerable<ResetIndicationData> Indications, StaticTestId TestId, Audit.ValueObjects.AuditReason Reason) : DomainEvent, ISEOIAuditEvent;
