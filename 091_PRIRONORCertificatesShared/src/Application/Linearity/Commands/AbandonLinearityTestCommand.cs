/*
 * Linearity variant of the shared abandon-test command; adds no members, and candidates need a
 * parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public record AbandonLinearityTestCommand<TCandidate> : AbandonTestCommand<TCandidate> where TCandidate : AbandonTestCandidate, new()
{

}
