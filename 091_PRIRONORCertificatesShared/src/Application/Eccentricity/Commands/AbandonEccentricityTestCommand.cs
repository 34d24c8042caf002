/*
 * Generic eccentricity-test abandon command that adds no members to AbandonTestCommand; TCandidate
 * must derive from AbandonTestCandidate and have a parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

public record AbandonEccentricityTestCommand<TCandidate> : AbandonTestCommand<TCandidate> where TCandidate : AbandonTestCandidate, new();
