using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Enums;

// ReSharper disable once CheckNamespace
namespace NorreRo.Acc.Context.DataIntegrity.Notifications;

/// <summary>
/// The notification with old certificate value which was changed.
/// </summary>
/// <param name="Position">The position on 'After' point at which the value was changed.</param>
/// <param name="OriginalValue">The value which was changed.</param>
/// <param name="RangeNumber">The 1-based number of range in which the value was changed.</param>
/// <param name="Reason">The reason with which the value was changed.</param>
/// <param name="Timestamp">The timestamp with which the change was applied.</param>
public record IndicationValueAuditedNotification(int Position, NumberDisplay OriginalValue, int RangeNumber, AuditReason Reason, DateTimeOffset Timestamp)
{
    /// <summary>
    /// Wraps the bare reason in a plain AuditReason, which carries no limit. When the exceeded
    /// limit must be recorded, use the primary constructor with a LimitExceededAuditReason.
    /// </summary>
    public IndicationValueAuditedNotification(int position, NumberDisplay originalValue, int rangeNumber, ValueChangeReason reason, DateTimeOffset timestamp) :
      this(position, originalValue, rangeNumber, new AuditReason(reason), timestamp)
    {
    }
}
