namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Types;

/// <summary>
/// The candidate for setting the repeatability test smallest net weight value.
/// </summary>
public record RepeatabilityTestSmallestNetWeightCandidate
{
    /// <summary>
    /// The test identifier.
    /// </summary>
    public TestId TestId { get; init; }

    /// <summary>
    /// Value of the smallest net weight.
    /// </summary>
    public decimal? SmallestNetWeight { get; init; }
}
