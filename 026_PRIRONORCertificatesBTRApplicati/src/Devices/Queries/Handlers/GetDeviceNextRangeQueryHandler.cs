/*
 * Returns the weighing range that comes after a chosen range on the current device, as a DTO. The
 * device id comes from the provider and the device from the repository. Each Bind runs only when
 * the step before it succeeded, so a failed id or device lookup is returned unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Queries.Handlers
{
  public class GetDeviceNextRangeQueryHandler : IRequestHandler<GetNextRangeQuery, Result<WeighingRangeDto, IValidationState>>
  {
    private readonly IWeighingDevicesRepository _deviceRepository;
    private readonly IDeviceIdProvider _deviceIdProvider;
    private readonly ITypeMapper<WeighingDeviceRangeEntity, WeighingRangeDto> _mapper;

    public GetDeviceNextRangeQueryHandler(
      IWeighingDevicesRepository deviceRepository,
      IDeviceIdProvider deviceIdProvider,
      ITypeMapper<WeighingDeviceRangeEntity, WeighingRangeDto> mapper)
    {
      _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
      _deviceIdProvider = deviceIdProvider ?? throw new ArgumentNullException(nameof(deviceIdProvider));
      _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
    }

    public async Task<Result<WeighingRangeDto, IValidationState>> Handle(GetNextRangeQuery request, CancellationToken cancellationToken)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      // With neither a range id nor a value there is no starting range, so the handler returns
      // ValidationStateBuilder.Pure without resolving the device.
      if (request.RangeId is null && !request.Value.HasValue)
      {
        return ValidationStateBuilder.Pure<WeighingRangeDto>();
      }

      return await _deviceIdProvider.CurrentDeviceId()
        .Bind(async deviceId => await _deviceRepository.GetWeighingDevice(deviceId, cancellationToken).ConfigureAwait(false))
        .Bind(
          device =>
          {
            // The value lookup is reached only when RangeId is null, so the check above guarantees
            // that Value is set. If no range holds the value, the coarsest range by capacity is
            // the starting point.
            var rangeId =
              request.RangeId
              ?? device.Ranges.GetValueRange(request.Value!.Value)?.Id
              ?? device.Ranges.GetCoarsestRangeByCapacity().Id;
            // Mapping runs only when GetNextRangeId succeeds, and the id it returns is used to
            // index the device's ranges.
            return device.Ranges.GetNextRangeId(rangeId).Map(r => _mapper.Map(device.Ranges[r]));
          }).ConfigureAwait(false);
    }
  }
}
