namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability
{
    using System.Collections.Generic;

    using NorreRo.Common.Domain.StateManager;

    using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State;
    using PRIRONOR.Certificates.AWICC.Application.SharedTypes;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.Shared.Enums;
    using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;
    using PRIRONOR.Certificates.Shared.Types;

    /// <summary>
    /// View of one dynamic repeatability test. The query handler maps the test aggregate into it,
    /// then sets DeviceInfo and overlays Setup with initial setup data.
    /// </summary>
    public class DynamicRepeatabilityDto : ValidatableStatefulObject<DynamicRepeatabilityState>
    {
        #region User Entered

        public DynamicRepeatabilityTestSetupDto Setup { get; set; }

        public DynamicRepeatabilityTestExecutionDto Execution { get; set; }

        public DynamicRepeatabilityTestResultDto Results { get; set; }

        /// <summary>
        /// Set by the query handler from the device settings service, after the aggregate is
        /// mapped.
        /// </summary>
        public DeviceSettingsDto DeviceInfo { get; set; }

        public CertificateTestId TestId { get; set; }

        public bool Completed { get; set; }

        public bool TestSentToAWI { get; set; }

        public bool TestResultsCollected { get; set; }

        #endregion
    }

    public class DynamicRepeatabilityTestMethodInfoDto
    {
        public string StandardTolerance { get; set; }

        public IndicationCollectMethod IndicationCollectMethod { get; set; }
    }

    public class DynamicRepeatabilityTestSetupDto
    {
        public string ArticleName { get; set; }

        public decimal ArticleLength { get; set; }

        public decimal ArticleWidth { get; set; }

        public decimal ArticleHeight { get; set; }

        public decimal TareWeight { get; set; }

        public decimal ReferenceNetWeight { get; set; }

        public decimal ReferenceGrossWeight { get; set; }

        public decimal ConfiguredBeltSpeed { get; set; } 

        public decimal? CurrentCorrectionFactor { get; set; }

        public decimal NominalNetWeight { get; set; }

        public decimal NominalGrossWeight { get; set; }
        /// <summary>
        /// Replaced by the query handler with a numeric value from the tolerance service, based on
        /// the test's stored setup.
        /// </summary>
        public RangedNumeric MPESystematicError { get; set; }

        public RangedNumeric MPEStandardDeviation { get; set; }

        public int NumberOfRepeatingWeighings { get; set; }

        public string AutomaticWeighingType { get; set; }

        public string AutomaticWeighingClass { get; set; }

        public decimal EValue { get; set; }

        public bool UseNominalNetWeight { get; set; }

        public string AwiccStandardTolerance { get; set; }

        /// <summary>
        /// Set by the query handler from the request, after the setup data is mapped.
        /// </summary>
        public int ConveyorNumber { get; set; }

        public bool IsManualEntry { get; set; }

        public bool IsLMDCEntry { get; set; }

        public bool IsUSBEntry { get; set; }

        /// <summary>
        /// Set by the query handler: true only when AwiccStandardTolerance equals the custom
        /// tolerance name.
        /// </summary>
        public bool IsCustomTolerance { get; set; }

        /// <summary>
        /// Set by the query handler: true for either the initial or the in-service OIML tolerance
        /// name. Any other name, or a null one, leaves both flags false.
        /// </summary>
        public bool IsOimlTolerance { get; set; }

        public bool IsMID { get; set; }

        public decimal? MIDMPE { get; set; }
    }

    public class DynamicRepeatabilityTestExecutionDto
    {
        public IReadOnlyCollection<DynamicRepeatabilityIndicationSummaryDto> Indications { get; set; }

        public RangedNumeric MeasuredBeltSpeed { get; set; }

        public RangedNumeric InfeedMeasuredBeltSpeed { get; set; }

        public RangedNumeric OutfeedMeasuredBeltSpeed { get; set; }
    }

    public class DynamicRepeatabilityTestResultDto
    {
        /// <summary>
        /// Gets or sets the mean.
        /// </summary>
        /// <value>The mean.</value>
        public decimal? Mean { get; set; }

        /// <summary>
        /// Gets or sets the standard deviation.
        /// </summary>
        /// <value>The standard deviation.</value>
        public decimal? StandardDeviation { get; set; }

        /// <summary>
        /// Gets or sets the systematic error.
        /// </summary>
        /// <value>The systematic error.</value>
        public decimal? SystematicError { get; set; }
        /// <summary>
        /// Gets or sets the beltspeed deviation.
        /// </summary>
        public decimal? BeltSpeedDeviation { get; set; }

        /// <summary>
        /// Gets or sets the infeed belt speed deviation.
        /// </summary>
        /// <value>The infeed belt speed deviation.</value>
        public decimal? InfeedBeltSpeedDeviation { get; set; }
        /// <summary>
        /// Gets or sets the outfeed belt speed deviation.
        /// </summary>
        /// <value>The outfeed belt speed deviation.</value>
        public decimal? OutfeedBeltSpeedDeviation { get; set; }

        /// <summary>
        /// Gets or sets the beltspeed deviation result.
        /// </summary>
        public TestResult BeltSpeedDeviationResult { get; set; }

        /// <summary>
        /// Gets or sets the infeed belt speed deviation result.
        /// </summary>
        /// <value>The infeed belt speed deviation result.</value>
        public TestResult InfeedBeltSpeedDeviationResult { get; set; }
        /// <summary>
        /// Gets or sets the outfeed belt speed deviation result.
        /// </summary>
        /// <value>The outfeed belt speed deviation result.</value>
        public TestResult OutfeedBeltSpeedDeviationResult { get; set; }
        /// <summary>
        /// Gets or sets the RecommendedCorrectionFactor.
        /// </summary>
        /// <value>The RecommendedCorrectionFactor.</value>
        public decimal? RecommendedCorrectionFactor { get; set; }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public TestResult Result { get; set; }

        public TestResult MIDResult { get; set; }

        public TestResult SystematicErrorResult { get; set; }

        public TestResult StandardDeviationResult { get; set; }

        public DynamicTestObservedErrorDto ObservedError { get; set; }
    }
}
