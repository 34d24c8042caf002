namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Common.Candidates;

/// <summary>
/// The repeatability test reading candidate
/// </summary>
public record RepeatabilityTestReadingCandidate : TestReadingCandidate;
