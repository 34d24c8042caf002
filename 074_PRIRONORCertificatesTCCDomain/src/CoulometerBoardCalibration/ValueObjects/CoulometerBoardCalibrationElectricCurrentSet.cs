/*
 * Groups the readings taken for one electric current set. Equality covers the set and every
 * reading in collection order. Create only throws on a null measurements collection and never
 * returns a failure. Completeness is left to IsPartial and the calculations specification.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects
{
    public sealed class CoulometerBoardCalibrationElectricCurrentSet : ValueObject
    {
        private CoulometerBoardCalibrationElectricCurrentSet(
            ElectricCurrentSet electricCurrent,
            IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> measurements
            )
        {
            ElectricCurrent = electricCurrent;
            Values = measurements ?? throw new ArgumentNullException(nameof(measurements));
        }

        public ElectricCurrentSet ElectricCurrent { get; private set; }
        public IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> Values { get; private set; }
        /// <summary>
        /// A set is complete only with exactly ten readings that all have a value. Nine readings,
        /// or ten with one empty, count as partial.
        /// </summary>
        internal bool IsPartial => Values.Count == 10 ? Values.Any(m=>!m.HasValue) : true;

        /// <summary>
        /// The instance becomes a successful Result through an implicit conversion, so no
        /// validation happens here.
        /// </summary>
        internal static Result<CoulometerBoardCalibrationElectricCurrentSet, IValidationState> Create(ElectricCurrentSet electricCurrent, IReadOnlyCollection<CoulometerBoardCalibrationMeasurementValue> measurements)
            => new CoulometerBoardCalibrationElectricCurrentSet(electricCurrent, measurements);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return ElectricCurrent;

            foreach (var measurement in Values)
            {
                yield return measurement;
            }
        }
    }
}
