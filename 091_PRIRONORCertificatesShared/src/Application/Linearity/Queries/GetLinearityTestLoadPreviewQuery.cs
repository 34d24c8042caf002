using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Queries;

/// <summary>
/// Gets amended linearity test load. 
/// </summary>
public record GetLinearityTestLoadPreviewQuery : GetTestLoadPreviewQuery
{
}
