using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Devices
{
    /// <summary>
    /// Where the device stands.
    /// </summary>
    public class DeviceLocationObject : ValueObject
    {
        private DeviceLocationObject(DeviceLocationCandidate candidate)
        {
            Building = candidate.Building;
            Floor = candidate.Floor;
            Room = candidate.Room;
            Notes = candidate.Notes;
        }

        public string Building { get; }
        public string Floor { get; }
        public string Room { get; }
        public string Notes { get; }

        internal static DeviceLocationObject Create(DeviceLocationCandidate candidate) =>
            candidate is null ? null : new DeviceLocationObject(candidate);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Building;
            yield return Floor;
            yield return Room;
            yield return Notes;
        }
    }
}
