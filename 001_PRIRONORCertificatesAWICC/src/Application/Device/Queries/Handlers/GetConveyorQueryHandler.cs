/*
 * Answers GetConveyorQuery. Inside a unit of work it loads the device aggregate, asks it for the
 * conveyor with the requested ConveyorId, and converts that conveyor into a ConveyorInfo with the
 * injected mapper. All three dependencies and the request itself are checked for null.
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
    public class GetConveyorQueryHandler : IRequestHandler<GetConveyorQuery, ConveyorInfo>
    {
        private readonly IUoWManager                                        _uowManager;
        private readonly IAwiccDeviceRepository                             _awiccDeviceRepository;
        private readonly ITypeMapper<Domain.DeviceData.AwConveyor, ConveyorInfo> _conveyorMapper;

        public GetConveyorQueryHandler(IUoWManager uowManager,
                                       IAwiccDeviceRepository awiccDeviceRepository,
                                       ITypeMapper<Domain.DeviceData.AwConveyor, ConveyorInfo> conveyorMapper)
        {
            _uowManager     = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
            _conveyorMapper = conveyorMapper ?? throw new ArgumentNullException(nameof(conveyorMapper));
        }

        public async Task<ConveyorInfo> Handle(GetConveyorQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Nothing is written here, so the unit of work is disposed without AcceptChanges.
            using (_uowManager.CreateUnitOfWork())
            {
                var         aggregate = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

                // The handler adds no check of its own for an unknown ConveyorId; the outcome is
                // up to FindConveyor and the mapper.
                return _conveyorMapper.Map(aggregate.FindConveyor(request.ConveyorId));
            }
        }
    }
}
