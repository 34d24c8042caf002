/*
 * Answers GetAwDeviceUnitsOfMeasureQuery by loading the device aggregate inside a unit of work and
 * copying its length, mass and speed units into a new DeviceUomInfo.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries.Handlers
{
    public class GetAwDeviceUnitsOfMeasureQueryHandler : IRequestHandler<GetAwDeviceUnitsOfMeasureQuery, DeviceUomInfo>
    {
        private readonly IAwiccDeviceRepository _awiccDeviceRepository;
        private readonly IUoWManager _uoWManager;

        /// <summary>
        /// Dependencies are stored as given, without null checks.
        /// </summary>
        public GetAwDeviceUnitsOfMeasureQueryHandler(IAwiccDeviceRepository awiccDeviceRepository,
                                                     IUoWManager            uoWManager)
        {
            _awiccDeviceRepository = awiccDeviceRepository;
            _uoWManager = uoWManager;
        }

        public async Task<DeviceUomInfo> Handle(GetAwDeviceUnitsOfMeasureQuery request, CancellationToken cancellationToken)
        {
            // The unit of work only scopes the read. It is disposed without AcceptChanges because
            // this handler writes nothing.
            using (_uoWManager.CreateUnitOfWork())
            {
                var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
                // The three units are copied field by field from the aggregate before the unit of
                // work is disposed.
                return new DeviceUomInfo
                       {
                           Length = device.UnitsOfMeasure.Length,
                           Mass   = device.UnitsOfMeasure.Mass,
                           Speed  = device.UnitsOfMeasure.Speed,
                       };
            }
        }
    }
}
