/*
 * Linearity form of SetReadingCommand, adding no members; TCandidate must be a
 * TestReadingCandidate with a parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public record SetLinearityTestPointReadingCommand<TCandidate> : SetReadingCommand<TCandidate>
	where TCandidate : TestReadingCandidate, new()
{ }
