using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Devices.Candidates;

using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects
{
    /// <summary>
    /// Represents info related to device location.
    /// </summary>
    public sealed class DeviceLocationInfo : ValueObject
    {
        /// <summary>
        /// Gets name of the building the device is located in.
        /// </summary>
        public string Building { get; }

        /// <summary>
        /// Gets name of the floor on the building the device is located.
        /// </summary>
        public string Floor { get; }

        /// <summary>
        /// Gets name of the room on the building/floor the device is located in.
        /// </summary>
        public string Room { get; }

        /// <summary>
        /// Private so that instances come only from Create, after the location specification has
        /// passed.
        /// </summary>
        private DeviceLocationInfo(string building, string floor, string room) =>
            (Building, Floor, Room) = (building, floor, room);

        /// <summary>
        /// Creates response indicating whether creation of the <see cref="DeviceLocationInfo"/> was successful or not.
        /// If validation criteria are met, "value" is not null and validation is successful. If validation criteria is
        /// not met, "value" is <code>null</code> and validation is not successful and response with info about
        /// validation errors is returned. 
        /// </summary>
        /// <param name="candidate">
        /// DTO instance with all external/raw (e.g. entered by user) values that must be validated.
        /// </param>
        /// <param name="specificationFactory">
        /// Factory for making specification instances.
        /// </param>
        public static Result<DeviceLocationInfo, IValidationState> Create(
            DeviceLocationCandidate candidate,
            ISpecificationFactory    specificationFactory
        ) =>
            from _ in specificationFactory.IsSatisfiedBy(candidate)
            select new DeviceLocationInfo(
                building: candidate.Building,
                floor: candidate.Floor,
                room: candidate.Room
            );

        /// <summary>
        /// All three location parts take part in equality, so two locations differing only in room
        /// are different values.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Null parts are yielded as-is, so a missing building compares equal only to another
            // missing building.
            yield return Building;
            yield return Floor;
            yield return Room;
        }
    }
}
