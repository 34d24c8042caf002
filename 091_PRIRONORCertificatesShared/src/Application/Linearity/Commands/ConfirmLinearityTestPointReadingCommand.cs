/*
 * Linearity variant of the shared confirm-reading command, fixed to the linearity point-reading
 * candidate, with no added members.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public record ConfirmLinearityTestPointReadingCommand : ConfirmReadingCommand<ConfirmLinearityTestPointReadingCandidate>
{
	
}
