/*
 * Holds one in-use uncertainty budget for an article, adding each contribution to the inherited
 * stage, article, lane and conveyor key. The contributions run from resolution, repeatability and
 * eccentricity through stability, temperature, air density and drift. It stores the combined
 * mean-error and overall combined values and both forms of the expanded uncertainty.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties
{
    /// <summary>
    /// Inherits the base key fields, whose minimum Order places them first when this type is
    /// written to JSON.
    /// </summary>
    [Serializable]
    public sealed class UncertaintyInUseDataModel : UncertaintyArticleDataModel
    {
        public NumericDataModel? IndicationMeanError { get; set; }

        public NumericDataModel? ResolutionLoadUncertainty { get; set; }

        public NumericDataModel? StandardDeviation { get; set; }

        public NumericDataModel? RepeatabilityUncertainty { get; set; }

        public NumericDataModel? ReproducibilityErrorUncertainty { get; set; }

        public NumericDataModel? EccentricityErrorUncertainty { get; set; }

        public NumericDataModel? StabilityAutomaticZeroSettingUncertainty { get; set; }

        public NumericDataModel? TemperatureVariationUncertainty { get; set; }

        public NumericDataModel? AirDensityVariationUncertainty { get; set; }

        public NumericDataModel? DriftAwiUncertainty { get; set; }

        /// <summary>
        /// Combined uncertainty of the mean error alone, kept apart from the overall
        /// CombinedUncertainty.
        /// </summary>
        public NumericDataModel? CombinedMeanErrorUncertainty { get; set; }

        public NumericDataModel? CombinedUncertainty { get; set; }

        /// <summary>
        /// Unrounded value with its factor; ExpandedUncertainty holds the reported, rounded form.
        /// </summary>
        public UncertaintyCalculatedExpandedDataModel? CalculatedExpandedUncertainty { get; set; }

        public UncertaintyExpandedDataModel? ExpandedUncertainty { get; set; }
    }
}
