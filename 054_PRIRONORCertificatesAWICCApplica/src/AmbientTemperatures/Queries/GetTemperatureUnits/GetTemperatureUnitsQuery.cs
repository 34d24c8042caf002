/*
 * A MediatR request with no parameters, whose handler must return a TemperatureUnitsDto.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetTemperatureUnits;

public record GetTemperatureUnitsQuery : IRequest<TemperatureUnitsDto>;
