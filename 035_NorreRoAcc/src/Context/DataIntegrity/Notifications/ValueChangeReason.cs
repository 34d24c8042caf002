using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.Acc.Context.DataIntegrity.Notifications;

/// <summary>
/// The reason with which a certificate value was audited.
/// </summary>
/// <param name="Value">The reason itself.</param>
public record AuditReason(ValueChangeReason Value);

/// <summary>
/// The reason of limit exceeded with which a certificate value was audited.
/// </summary>
/// <param name="Limit">The limit which was exceeded.</param>
public sealed record LimitExceededAuditReason(int Limit) :
    AuditReason(ValueChangeReason.DataPointUpdateLimitExceeded);
