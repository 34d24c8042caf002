namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Types;

/// <summary>
/// The candidate for setting the repeatability test tare.
/// </summary>
public record RepeatabilityTestTareCandidate
{
    /// <summary>
    /// The test identifier.
    /// </summary>
    public TestId TestId { get; init; }

    /// <summary>
    /// The tare.
    /// </summary>
    public decimal? Tare { get; init; }
}
