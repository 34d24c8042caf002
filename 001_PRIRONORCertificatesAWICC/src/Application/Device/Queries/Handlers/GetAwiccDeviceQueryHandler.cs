/*
 * Answers GetAwiccDeviceQuery by loading the device aggregate within a unit of work and converting
 * it to an AwDeviceInfo through the injected ITypeMapper, so that mapper decides the shape of the
 * result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Device.Queries.Handlers
{
    public class GetAwiccDeviceQueryHandler : IRequestHandler<GetAwiccDeviceQuery, AwDeviceInfo>
    {
        private readonly IAwiccDeviceRepository                              _deviceRepository;
        private readonly ITypeMapper<Domain.DeviceData.AwDevice, AwDeviceInfo> _mapper;
        private readonly IUoWManager _uoWManager;

        /// <summary>
        /// The repository and the mapper are checked for null at construction; the unit-of-work
        /// manager is not.
        /// </summary>
        public GetAwiccDeviceQueryHandler(IAwiccDeviceRepository deviceRepository,
                                          ITypeMapper<Domain.DeviceData.AwDevice, AwDeviceInfo> mapper,
                                          IUoWManager uoWManager)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _mapper           = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _uoWManager = uoWManager;
        }

        public async Task<AwDeviceInfo> Handle(GetAwiccDeviceQuery request, CancellationToken cancellationToken)
        {
            using (_uoWManager.CreateUnitOfWork())
            {
                var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
                // Mapping happens before the using block ends, so the mapper reads the aggregate
                // while its unit of work is still open.
                return _mapper.Map(device);
            }
        }
    }
}
