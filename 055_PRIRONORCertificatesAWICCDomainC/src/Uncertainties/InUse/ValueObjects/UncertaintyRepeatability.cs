using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.InUse.ValueObjects
{
    /// <summary>
    /// Variance contribution of repeatability in use.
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
