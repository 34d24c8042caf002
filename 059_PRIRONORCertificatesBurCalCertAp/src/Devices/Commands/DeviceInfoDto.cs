/*
 * Immutable record holding one device's serial number, component type, model, asset number and
 * manufacturer.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

public sealed record DeviceInfoDto(
    string SerialNumber,
    ComponentType ComponentType,
    string Model,
    string AssetNumber,
    string Manufacturer);
