/*
 * Answers GetDevicesInfoQuery by reading the burette read model, an optional device location and
 * the device read models from one query repository, then joining the three results so their errors
 * are merged with ValidationStateBuilder.Flatten. On success the data becomes three entries:
 * titrator, burette drive and burette. Each entry wraps its editable fields in Lockable values
 * that record whether the field may be changed. The entries are sorted by DeviceInfoOrder for
 * their component type and returned in a DevicesInfoResponse with the default section config.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.ObjectModel;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Queries;

public sealed class GetDevicesInfoQueryHandler : IRequestHandler<GetDevicesInfoQuery, Result<DevicesInfoResponse, IValidationState>>
{
    private readonly IDevicesQueryRepository _deviceQueryRepository;
    public GetDevicesInfoQueryHandler(IDevicesQueryRepository deviceQueryRepository)
    {
        _deviceQueryRepository = deviceQueryRepository.ThrowIfNull(nameof(deviceQueryRepository));
    }
    public async Task<Result<DevicesInfoResponse, IValidationState>> Handle(
        GetDevicesInfoQuery request,
        CancellationToken cancellationToken)
    {
        // The repository calls are awaited one after another rather than in parallel; the third is
        // awaited inline inside the Combine chain.
        var buretteReadModelResult = 
            await _deviceQueryRepository.GetBuretteReadModel(cancellationToken).ConfigureAwait(false);
        
        var locationResult =
            await _deviceQueryRepository.TryGetDeviceLocation(cancellationToken).ConfigureAwait(false);

        // Map receives the three success values as separate arguments only when every result
        // succeeded; otherwise the flattened validation state flows through to the caller.
        return (buretteReadModelResult
                .Combine(locationResult,
                    ValidationStateBuilder.Flatten)
                .Combine(await _deviceQueryRepository.GetDeviceReadModels(cancellationToken).ConfigureAwait(false),
                    ValidationStateBuilder.Flatten)
                .Map((cert, deviceLocation, selectedDevices) => GetDevicesInformation(cert, deviceLocation, selectedDevices)
                    .OrderBy(d => DeviceInfoOrder.GetValue(d.ComponentType))))
            .Map(devices => new DevicesInfoResponse(devices.ToReadOnlyCollection(), DeviceInfoSectionConfig.Default));
    }
    
    /// <summary>
    /// First throws if the read models contain no Titrator or no BuretteDrive, so both component
    /// types must be present for this query to succeed.
    /// </summary>
    private static IReadOnlyCollection<SystemDeviceInfo>
        GetDevicesInformation(BuretteReadModel buretteReadModel, 
            Maybe<DeviceLocationInfo> locationInfo,
            ReadOnlyCollection<DeviceReadModel> devices)
    {
        _ = buretteReadModel.ThrowIfNull(nameof(buretteReadModel));
        _ = devices.ThrowIfNull(nameof(devices));

        // A burette that cannot be edited locks all four of its identity fields; DisplayVolume and
        // the component type are passed through without a lock flag.
        var isLocked = !buretteReadModel.CanBeEdited;

        var buretteDeviceInfo = new BuretteDeviceInfo(
            buretteReadModel.SerialNumber.AsLockable(isLocked),
            buretteReadModel.ModelName.AsLockable(isLocked),
            buretteReadModel.AssetNumber.AsLockable(isLocked),
            buretteReadModel.Manufacturer.AsLockable(isLocked),
            buretteReadModel.DisplayVolume,
            ComponentType.Burette);

        // The entries are built in a fixed order with capacity three, but the caller re-sorts them
        // by DeviceInfoOrder, so this order is not what the response shows.
        return new ReadOnlyCollection<SystemDeviceInfo>(new List<SystemDeviceInfo>(3)
        {
            MapTitratorDeviceInfo(devices.First(d => d.ComponentType == ComponentType.Titrator), locationInfo),
            MapBuretteDriveDeviceInfo(devices.First(d => d.ComponentType == ComponentType.BuretteDrive)),
            buretteDeviceInfo
        });

    }

    private static SystemDeviceInfo MapBuretteDriveDeviceInfo(DeviceReadModel deviceReadModel)
    {
        _ = deviceReadModel.ThrowIfNull(nameof(deviceReadModel));
        // The serial number is always locked, while model, asset number and manufacturer follow
        // IsLockedForEdition; a missing Maybe value becomes null through GetValueOrDefault.
        return new BuretteDriveDeviceInfo(
            new Lockable<string>(deviceReadModel.SerialNumber.Value, true),
            new Lockable<string>(deviceReadModel.Model.GetValueOrDefault(), deviceReadModel.IsLockedForEdition),
            new Lockable<string>(deviceReadModel.AssetNumber.GetValueOrDefault(), deviceReadModel.IsLockedForEdition),
            new Lockable<string>(deviceReadModel.Manufacturer.GetValueOrDefault(), deviceReadModel.IsLockedForEdition),
            deviceReadModel.ComponentType);
    }

    private static SystemDeviceInfo MapTitratorDeviceInfo(
        DeviceReadModel device,
        Maybe<DeviceLocationInfo> location)
    {
        _ = device.ThrowIfNull(nameof(device));

        var sn = new Lockable<string>(device.SerialNumber.Value, true);
        var mn = new Lockable<string?>(device.Model.GetValueOrDefault(),
            device.IsLockedForEdition);
        var an = new Lockable<string?>(device.AssetNumber.GetValueOrDefault(),
            device.IsLockedForEdition);
        var manu = new Lockable<string?>(device.Manufacturer.GetValueOrDefault(),
            device.IsLockedForEdition);

        // Each location field is resolved separately, with the queried location first and the
        // device's stored location as fallback; for example, a queried location with Building "B1"
        // and no Floor yields Building "B1" and the device's own Floor.
        var building = location.GetValueOrDefault()?.Building
            ?? device.Location.GetValueOrDefault()?.Building;

        var floor = location.GetValueOrDefault()?.Floor
            ?? device.Location.GetValueOrDefault()?.Floor;

        var room = location.GetValueOrDefault()?.Room
            ?? device.Location.GetValueOrDefault()?.Room;

        return new TitratorDeviceInfo(sn, mn, an, manu, building, floor, room, device.ComponentType);
        
    }
}
