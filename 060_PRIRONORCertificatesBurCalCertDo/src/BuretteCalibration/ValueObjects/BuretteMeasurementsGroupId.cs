/*
 * Identifies a measurement group by its calibration type and its WeightAt category. Create copies
 * both values from a non-null candidate and never returns a validation failure. Equality uses both
 * fields. Sorting orders groups by Type first and then by WeightAt.
 */
using System.Collections.Generic;

using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects
{
    public sealed class BuretteMeasurementsGroupId : ValueObject, System.IComparable<BuretteMeasurementsGroupId>
    {
        private BuretteMeasurementsGroupId()
        {
        }

        public required BuretteCalibrationType Type { get; init; }
        public required BuretteCalibrationCategory WeightAt { get; init; }

        /// <summary>
        /// The Result return type lets the caller chain this method with other validated
        /// constructors, although no error path exists here.
        /// </summary>
        internal static Result<BuretteMeasurementsGroupId, IValidationState> Create(BuretteMeasurementsGroupIdCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));
            return new BuretteMeasurementsGroupId
            {
                Type = candidate.Type,
                WeightAt = candidate.WeightAt
            };
        }

        /// <summary>
        /// A null other counts as smaller, so this id sorts after null. When both ids have the same
        /// Type, the WeightAt enum values decide the order.
        /// </summary>
        public int CompareTo(BuretteMeasurementsGroupId other) =>
            other is null ? 1 : Type != other.Type ? Type.CompareTo(other.Type) : WeightAt.CompareTo(other.WeightAt);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Type;
            yield return WeightAt;
        }
    }
}
