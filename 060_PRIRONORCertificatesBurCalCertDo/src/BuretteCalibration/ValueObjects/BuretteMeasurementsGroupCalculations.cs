/*
 * Computes the mean and standard deviation of one measurement group's readings. Both are
 * calculated from each reading's OriginalValue rather than its rounded form. Create first rejects
 * an empty collection, and it builds the result only after that check passes.
 */
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects
{
    public class BuretteMeasurementsGroupCalculations : ValueObject
    {
        /// <summary>
        /// Each measurement's value is read directly, so callers must pass only readings that have
        /// a value. For example, readings of 1.0 and 1.2 give a mean of 1.1.
        /// </summary>
        private BuretteMeasurementsGroupCalculations(IReadOnlyCollection<BuretteMeasurement> measurements)
        {
            Mean = Numeric.Create(measurements.Average(v => v.Value.Value.OriginalValue));
            StandardDeviation = Numeric.Create(measurements.Select((x => x.Value.Value.OriginalValue)).StandardDeviation());
        }

        public Numeric Mean { get; }
        public Numeric StandardDeviation { get; }

        internal static Result<BuretteMeasurementsGroupCalculations, IValidationState> Create(BuretteMeasurementsGroupId groupId, IReadOnlyCollection<BuretteMeasurement> measurements) =>
            Validate(groupId, measurements)
                .Map(_ => new BuretteMeasurementsGroupCalculations(measurements));

        /// <summary>
        /// The empty check matters because Average throws on an empty sequence; here an empty group
        /// becomes a MeasurementsCannotBeEmpty error instead. Null arguments throw rather than
        /// producing errors.
        /// </summary>
        private static Result<Unit, IValidationState> Validate(BuretteMeasurementsGroupId groupId, IReadOnlyCollection<BuretteMeasurement> measurements)
        {
            groupId.ThrowIfNull(nameof(groupId));
            measurements.ThrowIfNull(nameof(measurements));
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(measurements.Count == 0, BuretteCalibrationErrors.MeasurementsCannotBeEmpty(groupId));
        }

        /// <summary>
        /// Equality uses only the two computed statistics, not the measurements they came from.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Mean;
            yield return StandardDeviation;
        }
    }
}
