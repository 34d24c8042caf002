using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    /// <summary>
    /// Variance contribution of air density variation in use.
    /// </summary>
    public sealed class AirDensityVariation : ValueObject
    {
        public double Uncertainty { get; private set; }

        private AirDensityVariation()
        {
        }

        internal AirDensityVariation(double uncertainty)
        {
            Uncertainty = uncertainty;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Uncertainty;
        }
    }
}
