/*
 * MediatR request that removes a reading from a repeatability test and carries the removal
 * candidate. The handler replies with Unit or an IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public record RemoveRepeatabilityTestReadingCommand : IRequest<Result<Unit, IValidationState>>
{
    public RemoveRepeatabilityTestReadingCandidate RemoveReading { get; init; }
}
