namespace PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

using Common.Candidates;

/// <summary>
/// The Auditable Abandon Linearity Test candidate
/// </summary>
public record AuditableAbandonLinearityTestCandidate : AuditableAbandonTestCandidate;
