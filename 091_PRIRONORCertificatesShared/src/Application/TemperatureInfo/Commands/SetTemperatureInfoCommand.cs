/*
 * Command that sets temperature info from a candidate. On success it carries only MediatR's Unit;
 * on failure it carries a validation state.
 */
using MediatR;

using PRIRONOR.Certificates.Shared.Domain.TemperatureInfo.Candidates;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Commands;

public record SetTemperatureInfoCommand : IRequest<Result<Unit, IValidationState>>
{
    private readonly TemperatureInfoCandidate _tempInfo;
    public TemperatureInfoCandidate TempInfo { get => _tempInfo; init => _tempInfo = value; }
}
