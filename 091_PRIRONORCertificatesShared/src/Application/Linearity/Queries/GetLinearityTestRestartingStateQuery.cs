using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Queries;

/// <summary>
/// Represents linearity testing restarting state.
/// </summary>
public record GetLinearityTestRestartingStateQuery : GetTestRestartingStateQuery
{
}
