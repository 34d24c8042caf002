/*
 * Describes a burette drive as a device record. It adds no members of its own and passes all five
 * values unchanged to the SystemDeviceInfo base.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.Titrators.Devices.Dtos;
public record BuretteDriveDeviceInfo(Lockable<string?> SerialNumber,
                                     Lockable<string?> Model,
                                     Lockable<string?> AssetNumber,
                                     Lockable<string?> Manufacturer,
                                     ComponentType ComponentType) : SystemDeviceInfo(SerialNumber, Model, AssetNumber, Manufacturer, ComponentType);
