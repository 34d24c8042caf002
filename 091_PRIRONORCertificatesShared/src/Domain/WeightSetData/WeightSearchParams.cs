/*
 * Bundles weight search criteria: a weight set number, optional nominal, conventional, tolerance
 * and uncertainty targets, a comparison epsilon for each target, and the unit of measure.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public class WeightSearchParams
    {
        public string WeightSetNumber { get; set; }

        public decimal? NominalValue { get; set; }

        public decimal? ConventionalValue { get; set; }

        public decimal? ToleranceValue { get; set; }

        public decimal? UncertaintyValue { get; set; }

        /// <summary>
        /// Each of the four epsilons pairs with the target value of the same prefix above.
        /// </summary>
        public decimal? NominalCompareEpsilon { get; set; }

        public decimal? ConventionalCompareEpsilon { get; set; }

        public decimal? ToleranceCompareEpsilon { get; set; }

        public decimal? UncertaintyCompareEpsilon { get; set; }

        public MassUnitOfMeasure Unit { get; set; }
    }
}
