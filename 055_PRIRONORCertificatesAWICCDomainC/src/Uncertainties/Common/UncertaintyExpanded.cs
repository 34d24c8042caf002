/*
 * Rounds an expanded uncertainty for reporting and records how many decimals were used. Create
 * chooses the decimals from the value's magnitude so that about two significant digits remain.
 * CreateFromDValue takes one decimal more than the last non-zero digit of a resolution d. Both
 * round with ExcelLikeRound on a double and compare by value and decimals.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Extensions;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    public sealed class UncertaintyExpanded : ValueObject
    {
        public decimal Value { get; private set; }
        public int Decimals { get; private set; }

        private UncertaintyExpanded(decimal value, int decimals)
        {
            Value = value;
            Decimals = decimals;
        }

        internal static UncertaintyExpanded Create(UncertaintyCalculatedExpanded calculated)
        {
            if (calculated == null) throw new ArgumentNullException(nameof(calculated));

            var calculatedValue = (double) calculated.Value.RoundedValue;

            // The count 2 − log10(v) is truncated toward zero, and v ≤ 0 gives 0 decimals. For
            // example, 0.0456 gives 3.34, so 3 decimals and 0.046. A value of 45.6 gives 0.34, so
            // 0 decimals. A value of 2000 gives −1.3, so −1 decimals.
            var decimals = calculatedValue <= 0
                ? 0
                : (int) (2 - Math.Log10(calculatedValue));

            var roundedValue = (decimal) calculatedValue.ExcelLikeRound(decimals);

            return new UncertaintyExpanded(roundedValue, decimals);
        }
        
        internal static UncertaintyExpanded CreateFromDValue(UncertaintyCalculatedExpanded calculated, decimal dValue)
        {
            if (calculated == null) throw new ArgumentNullException(nameof(calculated));
            
            // One decimal more than the last non-zero fractional digit of d (2.0 read back is d 2). Example: d = 0.01
            // has its last digit at position 2, so 3 decimals are used.
            var decimals = dValue.GetLastSignificantNonZeroFractionalDigitPosition() + 1;
            // Unlike Create, this method does not test for zero or negative values, so the
            // decimals depend only on d.
            var roundedValue = (decimal) ((double) calculated.Value.RoundedValue).ExcelLikeRound(decimals);
            return new UncertaintyExpanded(roundedValue, decimals);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
            yield return Decimals;
        }
    }
}
