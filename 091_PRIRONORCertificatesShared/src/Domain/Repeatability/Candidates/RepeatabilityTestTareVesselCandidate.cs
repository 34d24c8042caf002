namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

using Types;

/// <summary>
/// The candidate for setting the repeatability test tare vessel.
/// </summary>
public record RepeatabilityTestTareVesselCandidate
{
    /// <summary>
    /// The test identifier.
    /// </summary>
    public TestId TestId { get; init; }

    /// <summary>
    /// The full tare vessel identifier
    /// </summary>
    public string? TareVesselId { get; init; }

    /// <summary>
    /// The description of the tare vessel.
    /// </summary>
    public string? Description { get; init; }
}
