using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.MeanError.ValueObjects
{
    /// <summary>
    /// Variance contribution of the largest eccentricity difference to the mean error.
    /// </summary>
    public sealed class EccentricityMaxDifference : ValueObject
    {
        public double Uncertainty { get; private set; }

        private EccentricityMaxDifference()
        {
        }

        internal EccentricityMaxDifference(double uncertainty)
        {
            Uncertainty = uncertainty;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Uncertainty;
        }
    }
}
