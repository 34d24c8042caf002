/*
 * Holds where a device is located; building, floor and room are required and length-checked in the
 * constructor, while notes are optional.
 */
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain.DeviceLocation;
/// <summary> Object that represents a device locations  </summary>
public class DeviceLocationModel
{
    public DeviceLocationModel(string building, string floor, string room, string? notes = null)
    {
        Building = building.RequireArgument().NotLongerThan(20);
        Floor = floor.RequireArgument().NotLongerThan(10);
        Room = room.RequireArgument().NotLongerThan(10);
        // Notes are stored as given, with no length check, and may be null.
        Notes = notes;
    }
    public string Building { get; init; }
    public string Floor { get; init; }
    public string Room { get; init; }
    public string? Notes { get; init; }
}
