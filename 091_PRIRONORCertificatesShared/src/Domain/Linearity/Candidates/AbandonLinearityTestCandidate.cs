namespace PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

using Common.Candidates;

/// <summary>
/// The Abandon Linearity Test candidate
/// </summary>
public record AbandonLinearityTestCandidate : AbandonTestCandidate;
