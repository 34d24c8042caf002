using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Queries;

/// <summary>
/// Gets amended linearity test reading. 
/// </summary>
/// <typeparam name="TCandidate">Candidate type.</typeparam>
public record GetLinearityReadingPreviewQuery<TCandidate> : GetReadingPreviewQuery<TCandidate>
    where TCandidate : TestReadingCandidate, new()
{
}
