/*
 * Holds the uncertainty budget of the reference mass for one article. It covers resolution, weight
 * class, weight drift, buoyancy and repeatability, and stores the combined and expanded results.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties
{
    [Serializable]
    public sealed class UncertaintyReferenceMassDataModel
    {
        /// <summary>
        /// Declares its own ArticleId because this type does not inherit the article base, so it
        /// has no stage, lane or conveyor key.
        /// </summary>
        public string? ArticleId { get; set; }

        public NumericDataModel? ResolutionLoadUncertainty { get; set; }

        public NumericDataModel? ResolutionZeroLoadUncertainty { get; set; }

        public NumericDataModel? ReferenceWeightClassUncertainty { get; set; }

        public NumericDataModel? ReferenceWeightDriftUncertainty { get; set; }

        public NumericDataModel? BuoyancyUncertainty { get; set; }

        public NumericDataModel? RepeatabilityUncertainty { get; set; }

        public NumericDataModel? CombinedUncertainty { get; set; }

        /// <summary>
        /// Unrounded expanded value with its factor, next to the reported ExpandedUncertainty.
        /// </summary>
        public UncertaintyCalculatedExpandedDataModel? CalculatedExpandedUncertainty { get; set; }

        public UncertaintyExpandedDataModel? ExpandedUncertainty { get; set; }
    }
}
