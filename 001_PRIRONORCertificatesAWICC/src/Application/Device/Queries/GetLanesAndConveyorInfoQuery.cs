/*
 * Parameterless request whose result holds the number of lanes and the conveyor count read from
 * the first lane.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries
{
    public class GetLanesAndConveyorInfoQuery : IRequest<LanesAndConveyorsInfo>
    {
    }

    public class LanesAndConveyorsInfo
    {
        public int LanesCount { get; set; }
        public int ConveyorPerLaneCount { get; set; }
    }
}
