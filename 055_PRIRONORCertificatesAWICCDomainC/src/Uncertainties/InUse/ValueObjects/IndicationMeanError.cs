using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.InUse.ValueObjects
{
    /// <summary>
    /// Mean error of the indications of an in-use uncertainty.
    /// </summary>
    public sealed class IndicationMeanError : ValueObject
    {
        public decimal Value { get; private set; }

        private IndicationMeanError()
        {
        }

        internal IndicationMeanError(decimal value)
        {
            Value = value;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
