using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events
{
    /// <summary>
    /// What a confirmed indication held before a test was restarted, kept for the audit trail.
    /// </summary>
    public record ResetIndicationData(int Position, decimal OriginalValue, DateTimeOffset Timestamp, int? RangeId);
}
