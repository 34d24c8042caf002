using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    /// <summary>
    /// Nominal value of the test load whose range gives the resolution.
    /// </summary>
    public sealed class NominalValueTestLoad : ValueObject
    {
        public decimal Value { get; private set; }

        private NominalValueTestLoad()
        {
        }

        internal NominalValueTestLoad(decimal value)
        {
            Value = value;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
