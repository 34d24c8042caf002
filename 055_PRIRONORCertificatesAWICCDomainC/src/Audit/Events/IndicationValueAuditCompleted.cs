using System;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events
{
    /// <summary>
    /// Audit indication value has been completed (event signals completion of auditing an indication value).
    /// </summary>
    public record IndicationValueAuditCompleted(int Position, RangedNumeric OriginalValue, AuditReason Reason, DateTimeOffset Timestamp) : DomainEvent;
}
