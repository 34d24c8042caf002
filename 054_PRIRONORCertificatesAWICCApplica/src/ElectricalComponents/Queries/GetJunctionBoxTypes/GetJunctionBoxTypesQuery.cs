/*
 * Parameterless MediatR request for junction box types as a string array.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetJunctionBoxTypes
{
    public class GetJunctionBoxTypesQuery : IRequest<string[]>
    {
    }
}
