/*
 * Carries the criteria for WeightSet.FilterWeights: each nullable target value has its own
 * epsilon, and Unit must match every returned element.
 */
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public class FilterWeightsParams
    {
        /// <summary>
        /// WeightSet.FilterWeights throws unless this or ConventionalValue is set.
        /// </summary>
        public decimal? NominalValue { get; set; }

        /// <summary>
        /// A null epsilon makes AlmostEqual fall back to its default of 1e-12.
        /// </summary>
        public decimal? NominalEpsilon { get; set; }

        public decimal? ConventionalValue { get; set; }

        public decimal? ConventionalEpsilon { get; set; }

        public decimal? ToleranceValue { get; set; }

        public decimal? ToleranceEpsilon { get; set; }

        public decimal? UncertaintyValue { get; set; }

        public decimal? UncertaintyEpsilon { get; set; }

        public MassUnitOfMeasure Unit { get; set; }
    }
}
