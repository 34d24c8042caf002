/*
 * MediatR command that carries an optional display mode candidate for the weighing device,
 * answered with Unit on success or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
public record SetWeighingDeviceDisplayModeCommand
  : IRequest<Result<Unit, IValidationState>>
{
  public WeighingDeviceDisplayModeCandidate? DisplayMode { get; init; }
}
