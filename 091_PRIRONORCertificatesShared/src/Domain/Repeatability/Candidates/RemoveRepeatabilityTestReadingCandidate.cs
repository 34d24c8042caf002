namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Types;

/// <summary>
/// The candidate for removing a reading for a repeatability test
/// </summary>
public record RemoveRepeatabilityTestReadingCandidate
{
    /// <summary>
    /// The reading identifier
    /// </summary>
    public TestReadingId ReadingId { get; init; }
}
