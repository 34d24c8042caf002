namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Common.Candidates;

/// <summary>
/// The restart repeatability test candidate.
/// </summary>
public record RestartRepeatabilityTestCandidate : RestartTestCandidate;
