/*
 * Answers GetLanesAndConveyorInfoQuery by loading the device aggregate in a unit of work and
 * reporting its number of lanes and the number of conveyors on its first lane.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries.Handlers
{
    public class GetLanesAndConveyorInfoQueryHandler : IRequestHandler<GetLanesAndConveyorInfoQuery,
        LanesAndConveyorsInfo>
    {
        private readonly IAwiccDeviceRepository _deviceRepository;
        private readonly IUoWManager            _uoWManager;

        public GetLanesAndConveyorInfoQueryHandler(IAwiccDeviceRepository deviceRepository, IUoWManager uoWManager)
        {
            _deviceRepository = deviceRepository;
            _uoWManager       = uoWManager;
        }

        public async Task<LanesAndConveyorsInfo> Handle(GetLanesAndConveyorInfoQuery request,
                                                        CancellationToken            cancellationToken)
        {
            using (_uoWManager.CreateUnitOfWork())
            {
                var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
                // The conveyor count comes from Lanes[0] alone, so the result takes the first lane
                // as the pattern for every lane and needs the device to have at least one lane.
                return new LanesAndConveyorsInfo()
                       {
                           LanesCount = device.Lanes.Count,
                           ConveyorPerLaneCount = device.Lanes[0].Conveyors.Count
                       };
            }
        }
    }
}
