/*
 * Linearity form of the restart command, adding no members; TCandidate must derive from
 * RestartTestCandidate and have a parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public record RestartLinearityTestCommand<TCandidate> : RestartTestCommand<TCandidate>
	where TCandidate : RestartTestCandidate, new()
{ }
