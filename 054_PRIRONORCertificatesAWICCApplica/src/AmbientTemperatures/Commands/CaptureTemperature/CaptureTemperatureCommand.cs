/*
 * Defines a MediatR request that carries one temperature DTO, answered with either success or a
 * validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.CaptureTemperature
{
    /// <summary>
    /// Being a positional record, two commands compare equal when their Temperature values are
    /// equal.
    /// </summary>
    public sealed record CaptureTemperatureCommand(TemperatureDto Temperature) : IRequest<Result<Unit, IValidationState>>;
}
