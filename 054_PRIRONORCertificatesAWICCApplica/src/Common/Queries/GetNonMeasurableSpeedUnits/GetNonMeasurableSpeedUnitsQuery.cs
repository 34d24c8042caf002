/*
 * Parameterless MediatR request answered with a read-only collection of NonMeasurableSpeedUnitDto;
 * having no members, all its instances compare equal.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetNonMeasurableSpeedUnits
{
    public record GetNonMeasurableSpeedUnitsQuery() : IRequest<ReadOnlyCollection<NonMeasurableSpeedUnitDto>>;
}
