using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// Where the device stands at the customer's site.
    /// </summary>
    public sealed class InitialDeviceLocation : ValueObject
    {
        private InitialDeviceLocation() { }

        private InitialDeviceLocation(string building, string floor, string room, string locationNotes)
        {
            Building = building;
            Floor = floor;
            Room = room;
            LocationNotes = locationNotes;
        }

        public string Building { get; private set; }
        public string Floor { get; private set; }
        public string Room { get; private set; }
        public string LocationNotes { get; private set; }

        public static InitialDeviceLocation Create(DeviceLocationCandidate candidate) =>
            candidate == null
                ? new InitialDeviceLocation(null, null, null, null)
                : new InitialDeviceLocation(candidate.Building, candidate.Floor, candidate.Room, candidate.LocationNotes);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Building;
            yield return Floor;
            yield return Room;
            yield return LocationNotes;
        }
    }
}
