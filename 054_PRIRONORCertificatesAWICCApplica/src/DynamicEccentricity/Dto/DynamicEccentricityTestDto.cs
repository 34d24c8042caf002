/*
 * Carries the data of one dynamic eccentricity test from the application layer to its callers. The
 * root DTO inherits validation and a DynamicEccentricityState from its base and groups three
 * parts: the setup inputs, the left and right indication lists from execution, and the computed
 * results. Separate flags record, for each side, whether the test was sent and whether its results
 * were collected. The classes hold data only, and no collection or nested object is created by
 * default, so any of them may be null until assigned.
 */
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using TestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto
{
    public class DynamicEccentricityTestDto : ValidatableStatefulObject<DynamicEccentricityState>
    {
        /// <summary>
        /// Holds the lists of observed indications for the left and the right side
        /// </summary>
        public DynamicEccentricityTestExecutionDto Execution { get; set; }

        /// <summary>
        /// Contains the general results of the test, like average values, observed errors
        /// </summary>
        public DynamicEccentricityTestResultsDto Results { get; set; }

        /// <summary>
        /// Holds the initial test values, such as tare weight, nominal gross weight, nominal net weight, tolerance etc
        /// </summary>
        public DynamicEccentricityTestSetupDto Setup { get; set; }
       
        /// <summary>
        /// The handler builds this id from the stage, article id, lane number and conveyor number,
        /// so these four values together pick out one test.
        /// </summary>
        public CertificateTestId TestId { get; set; }

        public DeviceSettingsDto DeviceInfo { get; set; }

        public bool Completed { get; set; }

        /// <summary>
        /// Left and right progress is tracked in separate flags, so one side can be sent or
        /// collected while the other is not.
        /// </summary>
        public bool LeftTestSentToAWI { get; set; }

        public bool RightTestSentToAWI { get; set; }

        public bool LeftTestResultsCollected { get; set; }
        public bool RightTestResultsCollected { get; set; }

        /// <summary>
        /// when set to true, the test will be considered for calculating the mean and standard deviation.
        /// </summary>
        public bool IsOimlClosest3WeighingTest { get; set; }

        /// <summary>
        /// Being nullable, this has a third state besides left and right, and readers must handle
        /// null.
        /// </summary>
        public bool? IsLeftBand { get; set; }
    }

    public class DynamicEccentricityTestExecutionDto
    {
        /// <summary>
        /// Both sides use the same summary type, so each side's indications are kept apart only by
        /// the property they sit in.
        /// </summary>
        public IReadOnlyCollection<DynamicEccentricityIndicationSummaryDto> LeftIndications { get; set; }

        public IReadOnlyCollection<DynamicEccentricityIndicationSummaryDto> RightIndications { get; set; }
    }

    public class DynamicEccentricityTestResultsDto
    {       
        public decimal LeftMeanValue { get; set; }
        
        public decimal LeftDeviationValue { get; set; }

        /// <summary>
        /// The systematic error and standard deviation are nullable, while the mean and deviation
        /// are not, so only the error values can show "not computed" apart from zero.
        /// </summary>
        public decimal? LeftSystematicError { get; set; }
        
        public decimal? LeftStandardDeviation { get; set; }

        /// <summary>
        /// Each computed measure has its own TestResult, so a side can pass one check and fail
        /// another.
        /// </summary>
        public TestResult LeftStandardDeviationResult { get; set; }

        public TestResult LeftSystematicErrorResult { get; set; }

        public decimal RightMeanValue { get; set; }
        
        public decimal RightDeviationValue { get; set; }

        public decimal? RightSystematicError { get; set; }
        
        public decimal? RightStandardDeviation { get; set; }

        public TestResult RightStandardDeviationResult { get; set; }

        public TestResult RightSystematicErrorResult { get; set; }

        /// <summary>
        /// The repeatability fields repeat the per-side pattern: a mean, nullable error values,
        /// their results and nullable MPE limits.
        /// </summary>
        public decimal DynamicRepeatabilityMeanValue { get; set; }

        public decimal? RepeatabilityStandardDeviation { get; set; }

        public decimal? RepeatabilityMeanError { get; set; }

        public TestResult RepeatabilitySystematicErrorResult { get; set; }

        public TestResult RepeatabilityStandardDeviationResult { get; set; }

        public decimal? RepeatabilityMPESystematicError { get; set; }

        public decimal? RepeatabilityMPEStandardDeviation { get; set; }

        /// <summary>
        /// Two separate observed-error objects are kept, one for eccentricity alone and one for
        /// repeatability combined with eccentricity.
        /// </summary>
        public DynamicTestObservedErrorDto EccentricityError { get; set; }

        public DynamicTestObservedErrorDto RepeatabilityAndEccentricityError { get; set; }


        /// <summary>
        /// Based on the observed errors calculated (mean,std,systematic)
        /// the overall dynamic calibration result is calculated.
        /// </summary>
        public TestResult DynamicCalibrationResult { get; set; }

    }

    public class DynamicEccentricityTestSetupDto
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
        public decimal? Tolerance { get; set; }
   
        public decimal? DynamicRepeatabilityTolerance { get; set; }

        /// <summary>
        /// This value is calculated internally
        /// </summary>
        public decimal? StandardDeviationTolerance { get; private set; }

        public int NumberOfRepeatingWeighings { get; set; }

        public string UncertaintyUnitOfMeasure { get; set; }

        public string AutomaticWeighingType { get; set; }
        
        public string AutomaticWeighingClass { get; set; }

        public decimal EValue { get; set; }

        public bool UseNominalNetWeight { get; set; }

        public string AwiccStandardTolerance { get; set; }

        /// <summary>
        /// This is the same conveyor number that forms part of TestId.
        /// </summary>
        public int ConveyorNumber { get; set; }

        /// <summary>
        /// These three entry flags are independent booleans, and nothing here stops more than one
        /// of them from being true at once.
        /// </summary>
        public bool IsManualEntry { get; set; }

        public bool IsLMDCEntry { get; set; }

        public bool IsUSBEntry { get; set; }
    }
}
