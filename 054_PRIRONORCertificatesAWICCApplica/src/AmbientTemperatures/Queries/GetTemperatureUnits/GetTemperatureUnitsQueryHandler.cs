/*
 * Answers the temperature-units query with the display name of each unit in
 * Temperature.AvailableUnitsOfMeasure, in that order, as a string array. Nothing is looked up per
 * request, so the result is wrapped in an already completed task, and a null request still throws.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.TypeMapping;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetTemperatureUnits
{
    public class GetTemperatureUnitsQueryHandler : IRequestHandler<GetTemperatureUnitsQuery, TemperatureUnitsDto>
    {
        public Task<TemperatureUnitsDto> Handle(GetTemperatureUnitsQuery request, CancellationToken cancellationToken)
        {
            if (request == null) throw new System.ArgumentNullException(nameof(request));

            var result = Task.FromResult(new TemperatureUnitsDto
            {
                TemperatureUnits = Temperature.AvailableUnitsOfMeasure.Select(x => x.DisplayName).ToArray()
            });

            return result;
        }
    }
}
