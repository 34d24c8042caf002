/*
 * Describes a sensor device by its serial number, model, asset number and manufacturer, each
 * wrapped in Lockable, plus its component type. All five values pass unchanged to the
 * SystemDeviceInfo base record.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;

public record SensorDeviceInfo(
    Lockable<string> SerialNumber,
    Lockable<string> Model,
    Lockable<string> AssetNumber,
    Lockable<string> Manufacturer,
    ComponentType ComponentType) : SystemDeviceInfo(SerialNumber, Model, AssetNumber, Manufacturer, ComponentType);
