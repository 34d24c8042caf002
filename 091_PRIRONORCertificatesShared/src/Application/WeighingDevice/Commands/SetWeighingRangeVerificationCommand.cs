/*
 * MediatR command that carries an optional weighing range verification candidate, answered with
 * Unit on success or a validation state on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
public record SetWeighingRangeVerificationCommand
  : IRequest<Result<Unit, IValidationState>>
{
  public WeighingRangeVerificationCandidate? RangeVerification { get; init; }
}
