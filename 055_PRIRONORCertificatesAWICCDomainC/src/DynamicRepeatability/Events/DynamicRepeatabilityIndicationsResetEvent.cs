/*
 * Domain event recording a reset of dynamic repeatability indications, carrying the reset
 * indication data, the certificate test and an audit reason.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;

/// <summary>
/// Also implements IDynamicRepeatabilityAuditEvent alongside DomainEvent.
/// </summary>
public record DynamicRepeatabilityIndicationsResetEvent(
    IEnumerable<ResetIndicationData> Indications,
    CertificateTestId TestId,
    AuditReason Reason) : DomainEvent, IDynamicRepeatabilityAuditEvent;
