/*
 * Eccentricity reading-setting command that only narrows SetReadingCommand; TCandidate is any
 * TestReadingCandidate with a public parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

public record SetEccentricityTestReadingCommand<TCandidate> : SetReadingCommand<TCandidate> where TCandidate : TestReadingCandidate, new();
