/*
 * Wraps the standard deviation of a dynamic repeatability test result as a decimal value object.
 * It takes the result's OriginalValue rather than another representation, and two instances are
 * equal when those decimals are equal.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    public sealed class StandardDeviation : ValueObject
    {
        public decimal Value { get; }

        private StandardDeviation(decimal value)
        {
            Value = value;
        }

        internal static StandardDeviation Create(DynamicRepeatabilityTestResult results)
        {
            if (results == null) throw new ArgumentNullException(nameof(results));

            return new StandardDeviation(results.StandardDeviation.OriginalValue);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
