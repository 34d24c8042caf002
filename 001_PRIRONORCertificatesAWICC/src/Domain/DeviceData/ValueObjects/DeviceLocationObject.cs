/*
 * Value object whose equality compares building, floor, room and notes in that order, so two
 * instances with the same four strings are equal.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData.ValueObjects
{
    public class DeviceLocationObject : ValueObject
    {
        public string Building { get; }
        public string Floor { get; }
        public string Room { get; }
        public string Notes { get; }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Building;
            yield return Floor;
            yield return Room;
            yield return Notes;
        }
    }
}
