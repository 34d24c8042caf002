/*
 * Defines a MediatR request that carries a temperature DTO and expects a result that either
 * succeeds or reports validation errors.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.SetTemperature
{
    /// <summary>
    /// Whoever sends this gets a Result holding a CurrentTemperatureResult on success, or an
    /// IValidationState on failure.
    /// </summary>
    public record SetTemperatureCommand(TemperatureDto Temperature) : IRequest<Result<CurrentTemperatureResult,IValidationState>>;
}
