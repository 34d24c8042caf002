/*
 * Records where a device sits as building, floor and room, with the constructor requiring each one
 * and capping them at 20, 10 and 10 characters.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.DeviceLocation
{
    public class DeviceLocationModel
    {
        public DeviceLocationModel(string building, string floor, string room)
        {
            Building = building.RequireArgument()
                .NotLongerThan(20);
            Floor = floor.RequireArgument()
                .NotLongerThan(10);
            Room = room.RequireArgument()
                .NotLongerThan(10);
        }

        public string Building { get; init; }

        public string Floor { get; init; }

        public string Room { get; init; }
    }
}
