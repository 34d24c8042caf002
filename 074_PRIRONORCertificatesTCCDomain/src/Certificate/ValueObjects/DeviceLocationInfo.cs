/*
 * Value object holding a building, floor and room. It is created by passing the location candidate
 * through the specification factory and copying its three strings when the check succeeds.
 * Equality compares all three strings.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.Generic;

using ValueObject = CSharpFunctionalExtensions.ValueObject;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects
{
    public class DeviceLocationInfo : ValueObject
    {
        public string Building { get; }
        public string Floor { get; }
        public string Room { get; }

        /// <summary>
        /// Because the constructor is protected, a derived type can construct instances without
        /// going through Create.
        /// </summary>
        protected DeviceLocationInfo(string building, string floor, string room)
        {
            Building = building;
            Floor = floor;
            Room = room;
        }

        internal static Result<DeviceLocationInfo, IValidationState> Create(
            DeviceLocationCandidate candidate,
            ISpecificationFactory specificationFactory)
        {
            return specificationFactory
                .IsSatisfiedBy(candidate)
                .Map(_ => new DeviceLocationInfo(candidate.Building, candidate.Floor, candidate.Room));
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Building;
            yield return Floor;
            yield return Room;
        }
    }
}
