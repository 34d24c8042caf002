/*
 * Maps device DTOs into the domain's device-info records and into response objects.
 * ToSystemDeviceInfo picks the secondary-device type by looking up the model name in the TCC
 * secondary-device lists. FilterBySelectedDevices uses it to turn the stored device selection back
 * into device info. In every domain record built here, the string fields are wrapped with
 * AsLockable first.
 */
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Application.Extensions
{
    public static class DevicesMapExtensions
    {
        /// <summary>
        /// The DSens list is checked before the burette-drive list, so a model name that appears in
        /// both becomes a sensor. A null model name, or one found in neither list, throws
        /// InvalidOperationException. A null device throws ArgumentNullException.
        /// </summary>
        public static SystemDeviceInfo ToSystemDeviceInfo(this DeviceDto device)
            => device != null
                ? device.ModelName != null && TccSecondaryDevices.DSens.Contains(device.ModelName)
                    ? new SensorDeviceInfo(
                        device.SerialNumber.AsLockable(), 
                        device.ModelName.AsLockable(), 
                        device.AssetNumber.AsLockable(), 
                        device.Manufacturer.AsLockable(), 
                        ComponentType.DSens)
                        : device.ModelName != null && TccSecondaryDevices.BuretteDrive.Contains(device.ModelName) 
                                ? new BuretteDriveDeviceInfo(
                                    device.SerialNumber.AsLockable(),
                                    device.ModelName.AsLockable(),
                                    device.AssetNumber.AsLockable(),
                                    device.Manufacturer.AsLockable(),
                                    ComponentType.BuretteDrive)
                                : throw new InvalidOperationException("Could not find model name")
                : throw new ArgumentNullException(nameof(device));

        /// <summary>
        /// The output follows the order of selectedDevices, not of dtos. First throws if a selected
        /// device id has no matching DTO. A device selected twice produces the same DTO twice.
        /// </summary>
        public static IEnumerable<SystemDeviceInfo> FilterBySelectedDevices(this IEnumerable<DeviceDto> dtos, IReadOnlyCollection<SystemDevice> selectedDevices)
            => selectedDevices.Select(deviceEntity => dtos.First(local => deviceEntity.DeviceId.Value == local.Id))
                .Select(dto => dto.ToSystemDeviceInfo());

        /// <summary>
        /// Unlike the secondary-device mapping, this also copies the building, floor and room onto
        /// the record, and it does not check the model name.
        /// </summary>
        public static TitratorDeviceInfo ToTitratorDeviceInfo(this DeviceDto dto)
            => dto != null 
                ? new TitratorDeviceInfo(
                    dto.SerialNumber.AsLockable(), 
                    dto.ModelName.AsLockable(), 
                    dto.AssetNumber.AsLockable(), 
                    dto.Manufacturer.AsLockable(),
                    Building: dto.Building,
                    Floor: dto.Floor,
                    Room: dto.Room,
                    ComponentType.Titrator)
                : throw new ArgumentNullException(nameof(dto));

        /// <summary>
        /// Only the id, model name and serial number are carried over. A null dto throws
        /// ArgumentNullException.
        /// </summary>
        public static DeviceResponse ToResponse(this DeviceDto dto)
            => dto != null
                ? new DeviceResponse(
                    dto.Id,
                    dto.ModelName,
                    dto.SerialNumber)
                : throw new ArgumentNullException(nameof(dto));
    }
}
