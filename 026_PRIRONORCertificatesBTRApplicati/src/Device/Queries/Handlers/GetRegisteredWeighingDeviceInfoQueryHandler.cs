/*
 * Handles a request for a weighing device's details. It loads either the primary device or the
 * device with the given id, then maps the entity to a DTO that is marked as unlocked. If the
 * repository lookup fails, that failure is passed on as the result's validation state and no
 * mapping is done.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Application.Devices.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Application.Device.Queries.Handlers
{
  public class GetRegisteredWeighingDeviceInfoQueryHandler : IRequestHandler<GetRegisteredWeighingDeviceInfoQuery, Result<Lockable<WeighingDeviceDto>, IValidationState>>
  {
    private readonly ITypeMapper<WeighingDeviceEntity, WeighingDeviceDto> _mapper;
    private readonly IWeighingDevicesRepository _weighingDeviceRepository;

    public GetRegisteredWeighingDeviceInfoQueryHandler(ITypeMapper<WeighingDeviceEntity, WeighingDeviceDto> mapper, IWeighingDevicesRepository weighingDeviceRepository)
    {
      _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
      _weighingDeviceRepository = weighingDeviceRepository ?? throw new ArgumentNullException(nameof(weighingDeviceRepository));
    }

    public async Task<Result<Lockable<WeighingDeviceDto>, IValidationState>> Handle(GetRegisteredWeighingDeviceInfoQuery request, CancellationToken cancellationToken)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      Result<WeighingDeviceEntity, IValidationState> device;
      // A null DeviceId is not an error here; it selects the primary weighing device instead of a
      // specific one.
      if (request.DeviceId is null)
      {
        device = await _weighingDeviceRepository.GetPrimaryWeighingDevice(cancellationToken).ConfigureAwait(false);
      }
      else
      {
        device = await _weighingDeviceRepository.GetWeighingDevice(request.DeviceId, cancellationToken).ConfigureAwait(false);
      }

      // Map runs only when the lookup succeeded, and the DTO is always wrapped with locked set to
      // false.
      return device.Map(device => _mapper.Map(device).AsLockable(locked: false));
    }
  }
}
