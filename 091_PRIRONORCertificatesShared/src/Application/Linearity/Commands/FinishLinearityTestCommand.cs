/*
 * Linearity variant of the shared finish-test command, bound to the linearity finish candidate,
 * with no added members.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public record FinishLinearityTestCommand : FinishTestCommand<FinishLinearityTestCandidate>
{
}
