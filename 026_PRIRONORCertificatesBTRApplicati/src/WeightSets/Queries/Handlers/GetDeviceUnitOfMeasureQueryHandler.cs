using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Queries.Handlers
{
    /// <summary>
    /// Returns the unit of mass of the device the query names; the shared query (the test load factory's) has no
    /// device and gets the current device's unit.
    /// </summary>
    public class GetDeviceUnitOfMeasureQueryHandler :
        IRequestHandler<GetDeviceUnitOfMeasureQuery, Result<MassUnitOfMeasure, IValidationState>>,
        IRequestHandler<GetWeighingDeviceUnitOfMeasureQuery, Result<MassUnitOfMeasure, IValidationState>>
    {
        private readonly IWeighingDevicesRepository _deviceRepository;
        private readonly IDeviceIdProvider _deviceIdProvider;

        public GetDeviceUnitOfMeasureQueryHandler(IWeighingDevicesRepository deviceRepository, IDeviceIdProvider deviceIdProvider)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _deviceIdProvider = deviceIdProvider ?? throw new ArgumentNullException(nameof(deviceIdProvider));
        }

        public Task<Result<MassUnitOfMeasure, IValidationState>> Handle(GetDeviceUnitOfMeasureQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return UnitOfMeasure(request.DeviceId, cancellationToken);
        }

        public async Task<Result<MassUnitOfMeasure, IValidationState>> Handle(GetWeighingDeviceUnitOfMeasureQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            return await _deviceIdProvider.CurrentDeviceId()
                .Bind(async deviceId => await UnitOfMeasure(deviceId, cancellationToken).ConfigureAwait(false)).ConfigureAwait(false);
        }

        private async Task<Result<MassUnitOfMeasure, IValidationState>> UnitOfMeasure(DeviceId deviceId, CancellationToken cancellationToken) =>
            (await _deviceRepository.GetWeighingDevice(deviceId, cancellationToken).ConfigureAwait(false))
                .Map(device => device.UnitOfMeasure);
    }
}
