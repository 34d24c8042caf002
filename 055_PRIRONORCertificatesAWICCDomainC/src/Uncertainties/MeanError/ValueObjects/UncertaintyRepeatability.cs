using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.MeanError.ValueObjects
{
    /// <summary>
    /// Variance contribution of repeatability to the mean error.
    /// </summary>
    public sealed class UncertaintyRepeatability : ValueObject
    {
        public double Value { get; private set; }

        private UncertaintyRepeatability()
        {
        }

        internal UncertaintyRepeatability(double value)
        {
            Value = value;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
