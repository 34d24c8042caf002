/*
 * A repeatability-specific reading preview query that adds no members; its candidate type must
 * derive from TestReadingCandidate and have a parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Queries
{
    public record GetRepeatabilityReadingPreviewQuery<TCandidate> : GetReadingPreviewQuery<TCandidate>
        where TCandidate : TestReadingCandidate, new();
}
