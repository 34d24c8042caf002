using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.CorrectionFactors
{
    /// <summary>
    /// The correction factor of one lane of one conveyor: its global values, verification code and
    /// indications.
    /// </summary>
    public sealed class CorrectionFactorDataModel
    {
        public int LaneNumber { get; set; }

        public int ConveyorNumber { get; set; }

        public NumericDataModel GlobalCorrectionFactorAsFound { get; set; }

        public NumericDataModel GlobalCorrectionFactorAsLeft { get; set; }

        public NumericDataModel RecommendedGlobalCorrectionFactor { get; set; }

        public int? VerificationCode { get; set; }

        public ReadOnlyCollection<CorrectionFactorIndicationDataModel> CorrectionFactorIndications { get; set; } = new List<CorrectionFactorIndicationDataModel>().AsReadOnly();
    }

    /// <summary>
    /// One correction factor indication: the weight (or article) and its factors per stage.
    /// </summary>
    public sealed class CorrectionFactorIndicationDataModel
    {
        public Guid Id { get; set; }

        public string ArticleId { get; set; }

        public NumericDataModel Weight { get; set; }

        public NumericDataModel AsFound { get; set; }

        public NumericDataModel RecommendedCorrectionFactor { get; set; }

        public NumericDataModel AsLeft { get; set; }

        public bool AsLeftRequired { get; set; }
    }
}
