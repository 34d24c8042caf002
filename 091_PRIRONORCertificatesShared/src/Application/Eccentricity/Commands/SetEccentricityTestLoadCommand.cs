/*
 * Eccentricity load-setting command with no members of its own; TCandidate is any LoadCandidate
 * with a public parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

public record SetEccentricityTestLoadCommand<TCandidate> : SetTestLoadCommand<TCandidate> where TCandidate : LoadCandidate, new();
