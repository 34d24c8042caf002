/*
 * Answers GetDeviceFinestRangeQuery by loading the device aggregate in a unit of work and asking
 * it for its finest range. It copies that range into a DeviceRange, renaming DValue to
 * Readability, HighResDValue to HighResReadability and EValue to E.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries.Handlers
{
    public class GetDeviceFinestRangeQueryHandler: IRequestHandler<GetDeviceFinestRangeQuery, DeviceRange>
    {
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IUoWManager            _uoWManager;

        public GetDeviceFinestRangeQueryHandler(IAwiccDeviceRepository awiccDeviceRepository, IUoWManager uoWManager)
        {
            _awiccDeviceRepository = awiccDeviceRepository;
            _uoWManager           = uoWManager;
        }

        public async Task<DeviceRange> Handle(GetDeviceFinestRangeQuery request, CancellationToken cancellationToken)
        {
            using (_uoWManager.CreateUnitOfWork())
            {
                var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

                // The false argument is passed through unchanged; the aggregate's
                // GetDeviceFinestRange decides which range it returns.
                var val = device.GetDeviceFinestRange(false);
                return new DeviceRange
                       {
                           RangeId             = val.RangeId,
                           Capacity            = val.Capacity,
                           Readability         = val.DValue,
                           HighResReadability  = val.HighResDValue,
                           E                   = val.EValue
                       };
            }
        }
    }
}
