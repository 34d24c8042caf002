/*
 * An application event record that describes a newly created weighing device: its integer id, its
 * naming, serial and asset identifiers, its manufacturer and class, and enums for its device type,
 * unit and instrument type.
 */
namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.TD.Contracts.Devices.Enums;

[ExcludeFromCodeCoverage(Justification = "The event model has no logic.")]
public record WeighingDeviceCreatedEvent : IApplicationEvent
{
    public int DeviceId { get; init; }

    public string ModelName { get; init; }

    public string SerialNumber { get; init; }

    public DeviceType DeviceType { get; init; }

    public MassUnitOfMeasure UnitOfMeasure { get; init; }

    public InstrumentType InstrumentType { get; init; }

    public string AlternateModelName { get; init; }

    public string Manufacturer { get; init; }

    public string DeviceClass { get; init; }

    public string AssetNumber { get; init; }

    public string AlternateAssetId { get; init; }

    /// <summary>
    /// Nothing here sets a default for Ranges, so it stays null unless an object initializer
    /// supplies it.
    /// </summary>
    public IReadOnlyCollection<RangeNotifyInfo> Ranges { get; init; }
}
