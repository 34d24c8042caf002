/*
 * Turns a combined standard uncertainty into an expanded one by multiplying it by a coverage
 * factor and stores that factor next to the result. Create uses a fixed k of 2 or a caller-given
 * factor, and in both cases builds the Numeric with Numeric.Create. CreateForStatic instead passes
 * an explicit precision to the Numeric constructor. For example, a combined value of 0.05 with k =
 * 2 gives 0.10.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    public sealed class UncertaintyCalculatedExpanded : ValueObject
    {
        public Numeric Value { get; private set; }
        public decimal ExpansionFactor { get; private set; }

        private UncertaintyCalculatedExpanded(Numeric value, decimal expansionFactor)
        {
            Value = value;
            ExpansionFactor = expansionFactor;
        }

        internal static UncertaintyCalculatedExpanded Create(UncertaintyCombined combined)
        {
            if (combined == null) throw new ArgumentNullException(nameof(combined));

            // With the fixed factor, ExpansionFactor is always stored as 2.
            const int k = 2;
            var calculatedValue = combined.Value * k;

            return new UncertaintyCalculatedExpanded(Numeric.Create(calculatedValue), k);
        }

        internal static UncertaintyCalculatedExpanded Create(UncertaintyCombined combined, decimal expansionFactor)
        {
            if (combined == null) throw new ArgumentNullException(nameof(combined));

            var calculatedValue = combined.Value * expansionFactor;

            return new UncertaintyCalculatedExpanded(Numeric.Create(calculatedValue), expansionFactor);
        }
        
        internal static UncertaintyCalculatedExpanded CreateForStatic(UncertaintyCombined combined, decimal kFactor, int precision)
        {
            if (combined == null) throw new ArgumentNullException(nameof(combined));
            
            var calculatedValue = combined.Value * kFactor;
            
            // The caller's precision replaces whatever Numeric.Create would choose in the other
            // two factories.
            return new UncertaintyCalculatedExpanded(new Numeric(calculatedValue, precision), kFactor);
        }
        
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
            yield return ExpansionFactor;
        }
    }
}
