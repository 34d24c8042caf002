using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.InUse.ValueObjects
{
    /// <summary>
    /// Variance contribution of the largest reproducibility difference in use.
    /// </summary>
    public sealed class ReproducibilityMaxDifference : ValueObject
    {
        public double Uncertainty { get; private set; }

        private ReproducibilityMaxDifference()
        {
        }

        internal ReproducibilityMaxDifference(double uncertainty)
        {
            Uncertainty = uncertainty;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Uncertainty;
        }
    }
}
