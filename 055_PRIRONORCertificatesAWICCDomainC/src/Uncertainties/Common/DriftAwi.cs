using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    /// <summary>
    /// Variance contribution of the drift of the automatic instrument.
    /// </summary>
    public sealed class DriftAwi : ValueObject
    {
        public double Uncertainty { get; private set; }

        private DriftAwi()
        {
        }

        internal DriftAwi(double uncertainty)
        {
            Uncertainty = uncertainty;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Uncertainty;
        }
    }
}
