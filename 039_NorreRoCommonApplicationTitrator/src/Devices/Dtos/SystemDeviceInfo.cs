/*
 * Abstract base record holding a device's serial number, model, asset number, manufacturer and
 * component type; derived records, such as the titrator one, add location fields.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.Titrators.Devices.Dtos;

public abstract record SystemDeviceInfo(
    Lockable<string> SerialNumber,
    Lockable<string> Model,
    Lockable<string> AssetNumber,
    Lockable<string> Manufacturer,
    ComponentType ComponentType);
