/*
 * Holds one indexed reading within a measurement group. The reading may be missing, which HasValue
 * reports. When a value is present it is rounded with BuretteMeasurementRoundingRule when the
 * object is created. An index below one is rejected with a validation error that names the owning
 * group.
 */
using System.Collections.Generic;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Rounding;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects
{
    public sealed class BuretteMeasurement : ValueObject
    {
        private BuretteMeasurement()
        {
        }

        public required long Index { get; init; }
        public required Numeric? Value { get; init; }

        /// <summary>
        /// Whether a reading was taken.
        /// </summary>
        public bool HasValue => Value is not null;

        /// <summary>
        /// The object is built only after Validate succeeds. A null candidate value stays null
        /// instead of being rounded, so an unread index remains distinguishable from a zero
        /// reading.
        /// </summary>
        internal static Result<BuretteMeasurement, IValidationState> Create(BuretteMeasurementsGroupId groupId, BuretteMeasurementCandidate candidate)
        {
            return Validate(groupId, candidate)
                .Map(_ => new BuretteMeasurement
                {
                    Index = candidate.Index,
                    Value = candidate.Value is decimal value
                        ? new BuretteMeasurementRoundingRule().RoundValue(value)
                        : null
                });
        }

        /// <summary>
        /// groupId is used only to say which group the error belongs to; for example, an index of 0
        /// produces IndexCannotBeLessThanOne for that group.
        /// </summary>
        private static Result<Unit, IValidationState> Validate(BuretteMeasurementsGroupId groupId, BuretteMeasurementCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            return ValidationStateBuilder.Pure()
                    .AppendErrorIf(candidate.Index < 1, BuretteCalibrationErrors.IndexCannotBeLessThanOne(groupId));
        }

        /// <summary>
        /// Equality uses the index and the stored value.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Index;
            yield return Value;
        }
    }
}
