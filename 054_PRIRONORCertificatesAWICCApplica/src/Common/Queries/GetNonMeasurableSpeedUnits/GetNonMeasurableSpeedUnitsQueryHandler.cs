/*
 * Provides the conveyor speed unit types that cannot be measured, as read-only DTOs. Handle asks
 * INonMeasurableSpeedUnitFileService for the types and wraps each one in a
 * NonMeasurableSpeedUnitDto. The handler reads nothing from the request beyond its null check.
 */
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;

using System;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetNonMeasurableSpeedUnits
{
    public class GetNonMeasurableSpeedUnitsQueryHandler : IRequestHandler<GetNonMeasurableSpeedUnitsQuery, ReadOnlyCollection<NonMeasurableSpeedUnitDto>>
    {
        private readonly INonMeasurableSpeedUnitFileService _speedUnitFileService;

        public GetNonMeasurableSpeedUnitsQueryHandler(INonMeasurableSpeedUnitFileService speedUnitFileService)
        {
            _speedUnitFileService = speedUnitFileService 
                ?? throw new ArgumentNullException(nameof(speedUnitFileService));
        }
        
        public async Task<ReadOnlyCollection<NonMeasurableSpeedUnitDto>> 
            Handle(GetNonMeasurableSpeedUnitsQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // The cancellation token is passed through to the service, so cancelling the query
            // reaches the read.
            var conveyorTypes = await _speedUnitFileService
                                    .GetNonMeasurableSppedUnitTypes(cancellationToken)
                                    .ConfigureAwait(false);
            
            // Select builds one DTO per type returned by the service, and the collection is
            // exposed read-only so callers cannot change it.
            return conveyorTypes
                    .Select(s => new NonMeasurableSpeedUnitDto(s))
                    .ToReadOnlyCollection();
        }
    }
}
