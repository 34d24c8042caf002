/*
 * Mutable set of initial values for a dynamic test: article dimensions, reference and nominal
 * weights, belt speed, correction factor, weighing type and class, tolerance, and flags for the
 * entry source.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels
{
    public class DynamicTestInitialSetupDataReadModel
    {
        public string ArticleName { get; set; }
        public decimal ArticleLength { get; set; }
        public decimal ArticleWidth { get; set; }
        public decimal ArticleHeight { get; set; }

        /// <summary>
        /// Tare, configured belt speed and current correction factor are nullable, so a missing
        /// value differs from zero; the weights below are not nullable.
        /// </summary>
        public decimal? TareWeight { get; set; }
        public decimal ReferenceNetWeight { get; set; }
        public decimal ReferenceGrossWeight { get; set; }
        public decimal? ConfiguredBeltSpeed { get; set; }
        public decimal? CurrentCorrectionFactor { get; set; }
        public decimal NominalNetWeight { get; set; }
        public decimal NominalGrossWeight { get; set; }
        public string AutomaticWeighingType { get; set; }
        public string AutomaticWeighingClass { get; set; }
        public bool UseNominalNetWeight { get; set; }
        public string AwiccStandardTolerance { get; set; }
        public bool IsManualEntry { get; set; }
        public bool IsLMDCEntry { get; set; }
        public bool IsUSBEntry { get; set; }
        public bool IsMID { get; set; }
        public bool ToleranceTypeChanged { get; set; }
    }
}
