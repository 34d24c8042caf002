/*
 * Holds one mean-error uncertainty budget for an article. It adds resolution at load and at zero,
 * repeatability, reproducibility, eccentricity and reference-mass contributions to the inherited
 * key, and stores the combined and expanded results.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties
{
    /// <summary>
    /// Inherits the key fields, which are written first in JSON because of their minimum Order.
    /// </summary>
    [Serializable]
    public sealed class UncertaintyMeanErrorDataModel : UncertaintyArticleDataModel
    {
        public NumericDataModel? ResolutionLoadUncertainty { get; set; }

        public NumericDataModel? ResolutionZeroLoadUncertainty { get; set; }

        public NumericDataModel? StandardDeviation { get; set; }

        public NumericDataModel? RepeatabilityUncertainty { get; set; }

        public NumericDataModel? ReproducibilityErrorUncertainty { get; set; }

        public NumericDataModel? EccentricityErrorUncertainty { get; set; }

        /// <summary>
        /// The reference-mass contribution; its own budget is kept in the separate reference-mass
        /// records.
        /// </summary>
        public NumericDataModel? ReferenceMassUncertainty { get; set; }

        public NumericDataModel? CombinedUncertainty { get; set; }

        public UncertaintyCalculatedExpandedDataModel? CalculatedExpandedUncertainty { get; set; }

        public UncertaintyExpandedDataModel? ExpandedUncertainty { get; set; }
    }
}
