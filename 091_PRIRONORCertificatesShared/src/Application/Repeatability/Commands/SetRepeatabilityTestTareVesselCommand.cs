/*
 * MediatR command carrying a tare-vessel candidate; its handler reports success as Unit with no
 * payload, or failure as an IValidationState.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands
{
    public record SetRepeatabilityTestTareVesselCommand : IRequest<Result<Unit, IValidationState>>
    {
        public RepeatabilityTestTareVesselCandidate TareVessel { get; init; }
    }
}
