/*
 * Parameterless MediatR request for system control types as a string array.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetSystemControlTypes
{
    public class GetSystemControlTypesQuery : IRequest<string[]>
    {
    }
}
