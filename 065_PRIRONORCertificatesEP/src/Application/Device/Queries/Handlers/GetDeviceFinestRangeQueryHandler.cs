/*
 * Answers the finest-range query by loading the weighing device model, taking the range the model
 * reports as finest by readability, and copying its identifier, capacity and step values into a
 * DeviceRangeResponse.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

namespace PRIRONOR.Certificates.EP.Application.Device.Queries.Handlers
{
    public class GetDeviceFinestRangeQueryHandler : IRequestHandler<GetDeviceFinestRangeQuery, Result<DeviceRangeResponse, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public GetDeviceFinestRangeQueryHandler(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<DeviceRangeResponse, IValidationState>> Handle(GetDeviceFinestRangeQuery request, CancellationToken cancellationToken)
        {
            var deviceModel = await _deviceRepository.GetDeviceModel( cancellationToken ).ConfigureAwait( false );

            // Choosing the finest range by readability happens inside the device model. The
            // handler does not compare ranges itself.
            var range = deviceModel.GetDeviceFinestRangeByReadability();
          
            // The field mapping matches GetDeviceCoarsestRangeQueryHandler, with Readability as D
            // and Verification as E. A change to the response shape therefore has to be made in
            // both handlers.
            return new DeviceRangeResponse
            {
                RangeId = range.RangeId,
                Capacity = range.Capacity,
                D = range.Readability,
                E = range.Verification
            };
        }
    }
}
