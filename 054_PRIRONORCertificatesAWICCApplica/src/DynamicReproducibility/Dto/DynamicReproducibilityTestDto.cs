/*
 * Plain data carriers for one dynamic reproducibility test: setup parameters, the indications
 * recorded during execution and the results, grouped under a root test object that also holds
 * device settings, a test identifier and status flags. The root derives from
 * ValidatableStatefulObject with DynamicReproducibilityState, so any state and validation
 * behaviour comes from that base. None of these classes contain logic.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto
{
    public class DynamicReproducibilityTestDto : ValidatableStatefulObject<DynamicReproducibilityState>
    {
        public DynamicReproducibilityTestSetupDto Setup { get; set; }
        public DynamicReproducibilityTestExecutionDto Execution { get; set; }
        public DynamicReproducibilityTestResultsDto Results { get; set; }
        public DeviceSettingsDto DeviceInfo { get; set; }
        public CertificateTestIdDto TestId { get; set; }
        /// <summary>
        /// These flags are independent settable values, and nothing here ties them to one another
        /// or to the inherited state.
        /// </summary>
        public bool CanBeAbadoned { get; set; }
        public bool CanBeRestarted { get; set; }
        public bool TestSentToAWI { get; set; }
        public bool TestResultsCollected { get; set; }
        public bool Completed { get; set; }
    }

    public class DynamicReproducibilityTestExecutionDto
    {
        /// <summary>
        /// Callers can read the count and enumerate through this type but cannot add or remove
        /// items, though the setter can still replace the whole collection.
        /// </summary>
        public IReadOnlyCollection<DynamicReproducibilityTestIndicationDto> Indications { get; set; }
    }

    public class DynamicReproducibilityTestResultsDto
    {
        /// <summary>
        /// Nullable, so an absent recommendation stays distinguishable, while the non-nullable
        /// results below read as zero when never set.
        /// </summary>
        public decimal? RecommendedCorrectionFactor { get; set; }
        public decimal MinimumIndication { get; set; }
        public decimal MaximumIndication { get; set; }
        /// <summary>
        /// Stored on its own, and nothing here computes it from the minimum and maximum.
        /// </summary>
        public decimal IndicationSpan { get; set; }
    }

    public class DynamicReproducibilityTestSetupDto
    {

        public string ArticleId { get; set; }
        public string ArticleName { get; set; }
        public decimal ArticleLength { get; set; }
        public decimal ArticleWidth { get; set; }
        public decimal ArticleHeight { get; set; }
        public decimal NominalNetWeight { get; set; }
        public decimal NominalGrossWeight { get; set; }
        /// <summary>
        /// Nullable like CurrentCorrectionFactor, so an unset value is null rather than zero.
        /// </summary>
        public decimal? TareWeight { get; set; }
        public decimal ReferenceNetWeight { get; set; }
        public decimal ReferenceGrossWeight { get; set; }
        public decimal? CurrentCorrectionFactor { get; set; }
        public decimal ConfiguredBeltSpeed { get; set; }
        public int NumberOfRepeatingWeighings { get; set; }
        public bool UseNominalNetWeight { get; set; }
        /// <summary>
        /// These are free-form strings with no allowed values enforced here.
        /// </summary>
        public string AwiccStandardTolerance { get; set; }
        public string AutomaticWeighingType { get; set; }
        public string IndicationCollectMethod { get; set; }
        public bool IsManualEntry { get; set; }
    }

    /// <summary>
    /// Repeats the setup fields of the same names.
    /// </summary>
    public class DynamicReproducibilityTestRecreateIndicationsDto
    {
        public decimal ReferenceNetWeight { get; set; }
        public decimal ReferenceGrossWeight { get; set; }
        public int NumberOfRepeatingWeighings { get; set; }
        public string AwiccStandardTolerance { get; set; }
        public string AutomaticWeighingType { get; set; }
    }
}
