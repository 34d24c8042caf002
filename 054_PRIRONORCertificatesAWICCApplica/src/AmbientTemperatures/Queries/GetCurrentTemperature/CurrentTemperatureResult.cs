/*
 * Holds the outcome of a current-temperature lookup: a temperature DTO that may be absent, plus
 * any validation messages.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;

public record CurrentTemperatureResult(Maybe<TemperatureDto> Dto, ValidationErrorCollection Messages);
