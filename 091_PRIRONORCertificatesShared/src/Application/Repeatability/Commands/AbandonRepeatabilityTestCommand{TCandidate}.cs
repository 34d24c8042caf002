/*
 * Generic record form of the repeatability abandon command. The candidate type must derive from
 * AbandonTestCandidate and have a public parameterless constructor.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public record AbandonRepeatabilityTestCommand<TCandidate> : AbandonTestCommand<TCandidate>
    where TCandidate : AbandonTestCandidate, new()
{ }
