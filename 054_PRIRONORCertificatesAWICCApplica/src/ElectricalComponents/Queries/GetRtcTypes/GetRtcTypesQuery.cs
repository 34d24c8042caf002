/*
 * Parameterless MediatR request for RTC types as a string array.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetRtcTypes
{
    public class GetRtcTypesQuery : IRequest<string[]>
    {
    }
}
