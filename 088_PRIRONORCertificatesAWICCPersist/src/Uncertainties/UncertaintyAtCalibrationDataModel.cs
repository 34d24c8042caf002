/*
 * Holds the uncertainty budget at calibration for one stage, lane, conveyor and load position.
 * Each contribution is stored next to the combined, calculated-expanded and rounded expanded
 * results.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties
{
    [Serializable]
    public class UncertaintyAtCalibrationDataModel
    {
        /// <summary>
        /// Plain text here, while the article-based records use the Stage enum.
        /// </summary>
        public string? Stage { get; set; }

        public int LaneNumber { get; set; }

        public int ConveyorNumber { get; set; }

        public int LoadPosition { get; set; }

        public NumericDataModel? RoundingErrorOfIndicationAtLoad { get; set; }

        public NumericDataModel? RoundingErrorOfNoLoadIndication { get; set; }

        public NumericDataModel? ErrorDueToOffCenterPosition { get; set; }

        public NumericDataModel? ErrorDueToRepeatability { get; set; }

        public NumericDataModel? UncertaintyDueToReferenceMass { get; set; }

        public NumericDataModel? CorrectionForAirBuoyancy { get; set; }

        public NumericDataModel? CorrectionForDriftOfWeights { get; set; }

        public NumericDataModel? CorrectionForConvection { get; set; }

        public NumericDataModel? CombinedUncertainty { get; set; }

        /// <summary>
        /// The unrounded expanded value with its expansion factor.
        /// </summary>
        public UncertaintyCalculatedExpandedDataModel? CalculatedExpandedUncertainty { get; set; }

        /// <summary>
        /// The rounded expanded value with its decimal count.
        /// </summary>
        public UncertaintyExpandedDataModel? ExpandedUncertainty { get; set; }
    }
}
