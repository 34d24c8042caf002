/*
 * MediatR request that asks to add a reading to a repeatability test and carries the reading
 * candidate. Its handler answers with Unit on success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public record AddRepeatabilityTestReadingCommand : IRequest<Result<Unit, IValidationState>>
{
    public AddRepeatabilityTestReadingCandidate AddReading { get; init; }
}
