/*
 * Parameterless MediatR request for the IPC choice lists.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetIpcTypes
{
    public class GetIpcTypesQuery : IRequest<IpcTypeListDto>
    {
    }
}
