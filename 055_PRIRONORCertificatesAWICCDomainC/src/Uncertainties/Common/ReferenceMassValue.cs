using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    /// <summary>
    /// Variance contribution of the reference mass to the mean error.
    /// </summary>
    public sealed class ReferenceMassValue : ValueObject
    {
        public double Uncertainty { get; private set; }

        private ReferenceMassValue()
        {
        }

        internal ReferenceMassValue(double uncertainty)
        {
            Uncertainty = uncertainty;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Uncertainty;
        }
    }
}
