using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    /// <summary>
    /// Variance contribution of the automatic zero setting in use.
    /// </summary>
    public sealed class StabilityAutomaticZeroSetting : ValueObject
    {
        public double Uncertainty { get; private set; }

        private StabilityAutomaticZeroSetting()
        {
        }

        internal StabilityAutomaticZeroSetting(double uncertainty)
        {
            Uncertainty = uncertainty;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Uncertainty;
        }
    }
}
