namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Common.Candidates;

/// <summary>
/// The repeatability test reading candidate extended to capture the operator
/// </summary>
public record AuditableRepeatabilityTestReadingCandidate : AuditableTestReadingCandidate;
