/*
 * Generic restart variant adding nothing to RestartTestCommand; TCandidate must be a
 * RestartTestCandidate with a public parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

public record RestartEccentricityTestCommand<TCandidate> : RestartTestCommand<TCandidate> where TCandidate : RestartTestCandidate, new();
