using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates
{
    /// <summary>
    /// Candidate for adding a repeatability reading to a repeatability test
    /// </summary>
    public record AddRepeatabilityTestReadingCandidate
    {
        /// <summary>
        /// Identifier for a test
        /// </summary>
        public TestId TestId { get; init; }
    }
}
