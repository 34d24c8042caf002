/*
 * Answers the coarsest-range query by loading the weighing device model, asking it for its
 * coarsest range by readability, and copying that range into a DeviceRangeResponse.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

namespace PRIRONOR.Certificates.EP.Application.Device.Queries.Handlers
{
    public class GetDeviceCoarsestRangeQueryHandler : IRequestHandler<GetDeviceCoarsestRangeQuery, Result<DeviceRangeResponse, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public GetDeviceCoarsestRangeQueryHandler(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository;
        }

        public async Task<Result<DeviceRangeResponse, IValidationState>> Handle(GetDeviceCoarsestRangeQuery request, CancellationToken cancellationToken)
        {
            var deviceModel = await _deviceRepository.GetDeviceModel( cancellationToken ).ConfigureAwait( false );

            // The device model decides which range counts as coarsest. This handler only reads
            // RangeId, Capacity, Readability and Verification from the result.
            var range = deviceModel.GetDeviceCoarsestRangeByReadability();

            // Readability is sent as D and Verification as E, the same field mapping
            // GetDeviceFinestRangeQueryHandler uses, so both range queries return the same
            // response shape.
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
