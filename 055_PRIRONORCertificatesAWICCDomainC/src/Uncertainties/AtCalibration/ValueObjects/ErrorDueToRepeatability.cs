/*
 * Picks the repeatability contribution from precomputed standard deviations. It finds the conveyor
 * range that holds the test load value, looks up that range's standard deviation by range id and
 * uses it unchanged.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class ErrorDueToRepeatability : ValueObject
    {
        public Numeric Value { get; }

        private ErrorDueToRepeatability(decimal value)
            => Value = Numeric.Create(value);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }

        internal static ErrorDueToRepeatability CalculateU4(
            Conveyor conveyor,
            TestLoad testLoad,
            IDictionary<int, decimal> sRepRangeToStdDev)
        {
            if (conveyor == null) throw new ArgumentNullException(nameof(conveyor));
            if (testLoad == null) throw new ArgumentNullException(nameof(testLoad));
            if (sRepRangeToStdDev == null) throw new ArgumentNullException(nameof(sRepRangeToStdDev));

            // The rounded load value decides the range, so loads in different ranges draw from
            // different dictionary entries.
            var range = conveyor.Ranges.GetValueRange(testLoad.Value.RoundedValue);

            // Every range reached by a test load needs an entry. A missing entry stops the
            // calculation with an exception naming the range id; it is not treated as zero.
            if (!sRepRangeToStdDev.TryGetValue(range.Id.Value, out decimal stdDev))
                throw new InvalidOperationException($"Missing SREP test for range: {range.Id.Value}");

            return new ErrorDueToRepeatability(stdDev);
        }
    }
}
