using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    /// <summary>
    /// Variance contribution of temperature variation in use.
    /// </summary>
    public sealed class TemperatureVariation : ValueObject
    {
        public double Uncertainty { get; private set; }

        private TemperatureVariation()
        {
        }

        internal TemperatureVariation(double uncertainty)
        {
            Uncertainty = uncertainty;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Uncertainty;
        }
    }
}
