using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.Titrators.Devices.Dtos;

/// <summary>
/// Building, Floor and Room are plain strings, so unlike the identity fields they carry no lock
/// state.
/// </summary>
public record TitratorDeviceInfo(
    Lockable<string> SerialNumber,
    Lockable<string> Model,
    Lockable<string> AssetNumber,
    Lockable<string> Manufacturer,
    string Building,
    string Floor,
    string Room,
    ComponentType ComponentType)
    : SystemDeviceInfo(SerialNumber, Model, AssetNumber, Manufacturer, ComponentType)
{
    // The location is set on a copy when the certificate names its own (the devices info query).
    public string Building { get; set; } = Building;
    public string Floor { get; set; } = Floor;
    public string Room { get; set; } = Room;
}
