/*
 * Physical location of a device. The constructor caps the building at 20 characters and the floor
 * and room at 10 each.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class DeviceLocationModel
    {
        public DeviceLocationModel(string building, string floor, string room, string notes = null)
        {
            Building = building.RequireArgument(nameof(building)).NotLongerThan(20);
            Floor = floor.RequireArgument(nameof(floor)).NotLongerThan(10);
            Room = room.RequireArgument(nameof(room)).NotLongerThan(10);
            // Notes is optional and has no length check.
            Notes = notes;
        }

        public string Building { get; init; }
        public string Floor { get; init; }
        public string Room { get; init; }
        public string Notes { get; init; }
    }
}
