using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    /// <summary>
    /// Variance of the mean error, added to an in-use weighing.
    /// </summary>
    public sealed class MeanErrorCombined : ValueObject
    {
        public double Uncertainty { get; private set; }

        private MeanErrorCombined()
        {
        }

        internal MeanErrorCombined(double uncertainty)
        {
            Uncertainty = uncertainty;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Uncertainty;
        }
    }
}
