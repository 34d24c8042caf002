/*
 * Replaces the stored device list with the devices named in a command. Handle fetches the
 * available devices and pairs each requested entry with the available device of the same id to
 * build candidates. It validates the candidates into SystemDevice objects, stores the whole set
 * through the repository, then dispatches a DevicesChangedEvent. Each step runs only if the
 * previous one succeeded, so the first failure ends the chain and becomes the result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Events;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Services;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands;

public class ChangeDevicesCommandHandler : IRequestHandler<ChangeDevicesCommand, Result<Unit, IValidationState>>
{
    private readonly ISpecificationFactory _specificationFactory;

    private readonly ISystemDevicesRepository _devicesRepository;

    private readonly IApplicationEventDispatcher _eventDispatcher;

    private readonly IAvailableDevicesService _availableDevicesService;

    public ChangeDevicesCommandHandler(
        ISpecificationFactory specificationFactory,
        IApplicationEventDispatcher eventDispatcher,
        ISystemDevicesRepository devicesRepository,
        IAvailableDevicesService availableDevicesService)
    {
        // A missing dependency fails construction here rather than during a later Handle call.
        _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
        _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
        _eventDispatcher = eventDispatcher.ThrowIfNull(nameof(eventDispatcher));
        _availableDevicesService = availableDevicesService.ThrowIfNull(nameof(availableDevicesService));
    }

    public async Task<Result<Unit, IValidationState>> Handle(
        ChangeDevicesCommand request,
        CancellationToken cancellationToken)
    {
        request.ThrowIfNull(nameof(request));

        // Fetch, validation and storage failures all surface as the IValidationState error, and
        // the event is dispatched only after SetDevices succeeds.
        return await GetDevices(request.Devices, cancellationToken)
            .Bind(devices => ValidationStateBuilder.Aggregate(devices
                .Select(d => SystemDevice.Create(d, _specificationFactory))))
            .Check(devices => _devicesRepository.SetDevices(devices.ToReadOnlyCollection(), cancellationToken))
            .Tap(device => _eventDispatcher.DispatchAsync(new DevicesChangedEvent(), cancellationToken))
            .AsUnit()
            .ConfigureAwait(false);
    }

    private Task<Result<IReadOnlyCollection<SystemDeviceCandidate>, IValidationState>> GetDevices(
        IReadOnlyCollection<SaveDeviceDto> devicesToSave,
        CancellationToken cancellationToken)
    {
        devicesToSave.ThrowIfNull(nameof(devicesToSave));

        return _availableDevicesService.GetDevices(cancellationToken)
            .Map(availableDevices => availableDevices.ToDictionary(d => d.Id, d => d))
            .Map(availableDevices => devicesToSave
                .Select(d => BuildCandidate(d, availableDevices[d.DeviceId]))
                .AsReadOnlyCollection());
    }

    private static SystemDeviceCandidate BuildCandidate(
        SaveDeviceDto saveDeviceRequestDto,
        DeviceDto availableDeviceDto)
        => new(
            Guid.NewGuid(),
            saveDeviceRequestDto.DeviceId,
            saveDeviceRequestDto.ComponentType,
            saveDeviceRequestDto.SerialNumber,
            saveDeviceRequestDto.ModelName,
            availableDeviceDto.Manufacturer,
            availableDeviceDto.AssetNumber,
            null);
}
