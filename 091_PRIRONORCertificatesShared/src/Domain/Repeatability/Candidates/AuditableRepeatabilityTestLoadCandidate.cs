namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Common.Candidates;

/// <summary>
/// The auditable repeatability test load candidate.
/// </summary>
public record AuditableRepeatabilityTestLoadCandidate : AuditableTaredTestLoadCandidate;
