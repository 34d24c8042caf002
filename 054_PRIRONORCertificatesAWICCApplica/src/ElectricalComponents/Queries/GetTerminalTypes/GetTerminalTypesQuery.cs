/*
 * Parameterless MediatR request for the terminal choice lists.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetTerminalTypes
{
    public class GetTerminalTypesQuery : IRequest<TerminalTypeListDto>
    {
        
    }
}
