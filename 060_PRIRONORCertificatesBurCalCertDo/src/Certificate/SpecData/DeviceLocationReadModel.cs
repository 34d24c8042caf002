/*
 * Holds a device's building, floor and room as strings; being a record, two instances compare
 * equal when all three values match, and init setters allow copies through with-expressions.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.SpecData
{
    public record DeviceLocationReadModel
    {
        public DeviceLocationReadModel(string Building, string Floor, string Room)
        {
            this.Building = Building;
            this.Floor = Floor;
            this.Room = Room;
        }
        public string Building { get; init; }

        public string Floor { get; init; }

        public string Room { get; init; }

        /// <summary>
        /// Outputs follow the constructor's order, so var (b, f, r) = location assigns Building,
        /// Floor, Room.
        /// </summary>
        public void Deconstruct(out string Building, out string Floor, out string Room)
        {
            Building = this.Building;
            Floor = this.Floor;
            Room = this.Room;
        }
    }
}
