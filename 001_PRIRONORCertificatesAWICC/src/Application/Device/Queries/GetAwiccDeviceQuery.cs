/*
 * Parameterless request, answered with the whole device mapped to AwDeviceInfo.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries
{
    public class GetAwiccDeviceQuery : IRequest<AwDeviceInfo>
    {
    }
}
