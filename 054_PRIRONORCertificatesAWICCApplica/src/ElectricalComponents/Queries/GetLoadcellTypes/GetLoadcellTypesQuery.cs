/*
 * Parameterless MediatR request for the loadcell choice lists.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetLoadcellTypes
{
    public class GetLoadcellTypesQuery : IRequest<LoadcellTypeListDto>
    {
    }
}
