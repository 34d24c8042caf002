/*
 * Sets the location of a registered weighing device by loading the device collection and
 * delegating to its SetLocation method.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Commands.Handlers
{
    public class SetRegisteredDeviceLocationCommandHandler : IRequestHandler<SetRegisteredDeviceLocatonCommand, Result<Unit, IValidationState>>
    {
        private readonly IWeighingDevicesRepository _devicesRepository;

        public SetRegisteredDeviceLocationCommandHandler(IWeighingDevicesRepository devicesRepository)
        {
            _devicesRepository = devicesRepository ??
                                 throw new ArgumentNullException(nameof(devicesRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetRegisteredDeviceLocatonCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // A failed load is returned as is. Otherwise the collection's own SetLocation result,
            // which Bind requires to be a Unit result with a validation state, becomes the
            // handler's answer. Any rules on unknown ids or locations therefore live in
            // SetLocation.
            return (await _devicesRepository.GetWeighingDevices(cancellationToken)
                                            .ConfigureAwait(false))
                        .Bind(devices => devices.SetLocation(request.DeviceId, request.Location));
        }
    }
}
