/*
 * Read model giving a device's identity and optional descriptive fields, with Maybe marking values
 * that may be absent. CanBeEdited is the only property with a setter, so it can change after
 * construction.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;

public record DeviceReadModel
{
    public required DeviceSerialNumber SerialNumber { get; init; }

    public required ComponentType ComponentType { get; init; }

    public required Maybe<string> Model { get; init; }

    public required Maybe<string> AssetNumber { get; init; }

    public required Maybe<string> Manufacturer { get; init; }

    public required Maybe<DeviceLocationInfo> Location { get; init; }

    /// <summary>
    /// Certificate model can block the option to edit the device.
    /// </summary>
    public required bool CanBeEdited { get; set; }

    /// <summary>
    /// Computed on each read as the inverse of CanBeEdited and stores nothing, so setting
    /// CanBeEdited to false makes this true.
    /// </summary>
    public bool IsLockedForEdition { get => !CanBeEdited; }
}
