/*
 * Parameterless MediatR request, answered with the device's mass, speed and length units.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries
{
    public class GetAwDeviceUnitsOfMeasureQuery : IRequest<DeviceUomInfo>
    {
    }
}
