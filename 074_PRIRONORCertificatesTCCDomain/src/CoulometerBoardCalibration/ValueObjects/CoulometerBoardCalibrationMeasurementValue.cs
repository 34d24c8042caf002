/*
 * Represents one numbered reading in a set, whose value may still be missing. Create validates the
 * candidate and copies its index, value and creation time into a new instance. The private
 * constructor and init-only properties leave Create as the only way to build one from outside the
 * class.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects
{
    public sealed class CoulometerBoardCalibrationMeasurementValue : ValueObject
    {
        private CoulometerBoardCalibrationMeasurementValue()
        {
        }

        /// <summary>
        /// Indexes start at 1: Validate rejects 0 and negatives, but duplicate indexes within a set
        /// are not checked here.
        /// </summary>
        public long Index { get; init; }

        public Numeric? Value { get; init; }

        /// <summary>Whether the reading has been taken.</summary>
        public bool HasValue => Value != null;

        /// <summary>
        /// Part of equality, so two readings with the same index and value but different creation
        /// times are not equal.
        /// </summary>
        public DateTimeOffset Created { get; init; }

        /// <summary>
        /// Returns the IndexCannotBeLessThanOne failure for an index such as 0. A null Value still
        /// succeeds and leaves HasValue false.
        /// </summary>
        internal static Result<CoulometerBoardCalibrationMeasurementValue, IValidationState> Create(CoulometerBoardCalibrationMeasurementInternalCandidate candidate)
            => Validate(candidate)
               .Map(_ => new CoulometerBoardCalibrationMeasurementValue
               {
                   Index = candidate.Index,
                   Value = candidate.Value,
                   Created = candidate.Created,
               });

        private static Result<Unit, IValidationState> Validate(CoulometerBoardCalibrationMeasurementInternalCandidate candidate)
        {
            // A null candidate throws here instead of becoming a validation error.
            candidate.ThrowIfNull(nameof(candidate));

            return ValidationStateBuilder
                .Pure()
                .AppendErrorIf(candidate.Index < 1, CoulometerBoardCalibrationErrors.IndexCannotBeLessThanOne());
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return this.Index;
            yield return this.Value;
            yield return this.Created;
        }
    }
}
