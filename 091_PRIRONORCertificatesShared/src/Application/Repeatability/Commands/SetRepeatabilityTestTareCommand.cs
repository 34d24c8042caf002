/*
 * MediatR command carrying a tare candidate; the Result holds Unit on success, meaning no payload,
 * or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands
{
    public record SetRepeatabilityTestTareCommand : IRequest<Result<Unit, IValidationState>>
    {
        public RepeatabilityTestTareCandidate Tare { get; init; }
    }
}
