/*
 * MediatR command that sets terminal data from an optional candidate, yielding Unit on success or
 * a validation state otherwise.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
public record SetTerminalDataCommand
  : IRequest<Result<Unit, IValidationState>>
{
  public TerminalDataCandidate? Terminal { get; init; }
}
