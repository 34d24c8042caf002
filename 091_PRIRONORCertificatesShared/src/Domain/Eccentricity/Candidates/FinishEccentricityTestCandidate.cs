/*
 * Gives finishing a test an eccentricity-specific record type that adds no members to its base.
 */
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates
{
    public record FinishEccentricityTestCandidate : FinishTestCandidate;
}
