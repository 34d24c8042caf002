/*
 * MediatR handler that finds the weighing range just before a starting range on the current device
 * and maps it to a DTO. It returns a pure validation state when the query gives neither a range id
 * nor a value. Otherwise it chains Result steps: current device id, device loaded from the
 * repository, starting range chosen, previous range id looked up and mapped. A failure at any step
 * is passed through as the result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Queries.Handlers
{
    public class GetDevicePreviousRangeQueryHandler : IRequestHandler<GetPreviousRangeQuery, Result<WeighingRangeDto, IValidationState>>
    {
        private readonly IWeighingDevicesRepository _deviceRepository;
        private readonly IDeviceIdProvider _deviceIdProvider;
        private readonly ITypeMapper<WeighingDeviceRangeEntity, WeighingRangeDto> _mapper;

        public GetDevicePreviousRangeQueryHandler(
            IWeighingDevicesRepository deviceRepository,
            IDeviceIdProvider deviceIdProvider,
            ITypeMapper<WeighingDeviceRangeEntity, WeighingRangeDto> mapper)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _deviceIdProvider = deviceIdProvider ?? throw new ArgumentNullException(nameof(deviceIdProvider));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Result<WeighingRangeDto, IValidationState>> Handle(GetPreviousRangeQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // With no range id and no value there is nothing to start from, so the device is never
            // loaded.
            if (request.RangeId is null && request.Value is null)
            {
                return ValidationStateBuilder.Pure<WeighingRangeDto>();
            }

            return await _deviceIdProvider.CurrentDeviceId()
                .Bind(async deviceId =>
                { 
                    return await _deviceRepository.GetWeighingDevice(deviceId, cancellationToken)
                    .ConfigureAwait(false);
                })
                .Bind(device =>
                {
                    // The starting range is the explicit RangeId if given, else the range that
                    // holds Value, else the coarsest range by capacity. Value.Value is read only
                    // when RangeId is null, and the check above then ensures Value is set.
                    var rangeId = request.RangeId ?? device.Ranges.GetValueRange(request.Value.Value)?.Id ?? device.Ranges.GetCoarsestRangeByCapacity().Id;

                    // GetPreviousRangeId yields a Result, so indexing device.Ranges and mapping
                    // happen only when a previous range exists.
                    return device.Ranges.GetPreviousRangeId(rangeId)
                        .Map(r => _mapper.Map(device.Ranges[r]));

                })
                .ConfigureAwait(false);

        }
    }
}
