/*
 * MediatR command that carries an optional test conditions candidate for the weighing device,
 * answered with Unit on success or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
public record SetWeighingDeviceTestConditionsCommand
  : IRequest<Result<Unit, IValidationState>>
{
  public WeighingDeviceTestConditionsCandidate? TestConditions { get; init; }
}
