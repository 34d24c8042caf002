/*
 * Returns the device's weighing unit of measure by loading the device model and reading one
 * property; the request carries nothing this handler uses.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Queries.Handlers
{
    public class GetWeighingDeviceUnitOfMeasureQueryHandler : MediatR.IRequestHandler<GetWeighingDeviceUnitOfMeasureQuery, Result<MassUnitOfMeasure, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        public GetWeighingDeviceUnitOfMeasureQueryHandler(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        /// <summary>
        /// The unit becomes a successful Result through the library's implicit conversion. Any
        /// exception from loading the model is not caught here, so it never becomes a validation
        /// state.
        /// </summary>
        public async Task<Result<MassUnitOfMeasure, IValidationState>> Handle(GetWeighingDeviceUnitOfMeasureQuery request, CancellationToken cancellationToken)
            => (await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false)).WeighingUnitOfMeasure;
    }
}
