/*
 * Linearity form of SetTestLoadCommand with no extra members; TCandidate must be a LoadCandidate
 * that can be constructed without arguments.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public record SetLinearityTestPointTestLoadCommand<TCandidate> : SetTestLoadCommand<TCandidate>
	where TCandidate : LoadCandidate, new()
{ }
