/*
 * Defines a MediatR request that carries one temperature and expects back either a
 * current-temperature result or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.UseFinalTemperature
{
	/// <summary>
	/// As a positional record, two commands compare equal when their Temperature values are equal.
	/// </summary>
	public sealed record UseFinalTemperatureCommand(TemperatureDto Temperature)
		: IRequest<Result<CurrentTemperatureResult, IValidationState>>;
}
