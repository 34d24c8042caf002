namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Common.Candidates;

/// <summary>
/// The auditable restart repeatability test candidate.
/// </summary>
public record AuditableRestartRepeatabilityTestCandidate : AuditableRestartTestCandidate;
