/*
 * Data shapes for a static test: the test with its execution, results and setup parts, and the
 * load entries listed in its setup. The test and each load carry a validatable state object
 * through their base types.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto
{
    #region Types

    using TestExecutionState = ValidatableStatefulObject<SEOITestState>;
    using TestLoadState = ValidatableStatefulObject<SEOITestLoadState>;

    #endregion

    public class SEOITestDto : TestExecutionState
    {
        public SEOITestExecutionDto Execution { get; set; }
        public SEOITestResultsDto Results { get; set; }
        public SEOITestSetupDto Setup { get; set; }

        public StaticTestProgressStateDto TestId { get; set; }
        public DeviceSettingsDto DeviceInfo { get; set; }
        public bool IsManualEntry { get; set; }
        public bool TestSentToAWI { get; set; }
        public bool TestResultsCollected { get; set; }
        public bool Completed { get; set; }
    }

    public class SEOITestExecutionDto
    {
        /// <summary>
        /// Summaries of the indications. SEOIIndicationStateDto extends this type with an enabled
        /// flag.
        /// </summary>
        public IReadOnlyCollection<SEOIIndicationSummaryDto> Indications { get; set; }
    }

    /// <summary>
    /// Each load's validation state is tracked apart from the test's, since it derives from a state
    /// object over the load state rather than the test state.
    /// </summary>
    public class SEOITestLoadDto : TestLoadState
    {
        public int Position { get; set; }
        public RangedNumeric Value { get; set; }
        public IReadOnlyCollection<WeightId> WeightIds { get; set; }
    }

    public class SEOITestResultsDto
    {
        public Shared.Enums.TestResult Result { get; set; }
    }

    public class SEOITestSetupDto
    {
        public int NumberOfTestPoints { get; set; }
        public IReadOnlyCollection<int> NumberOfTestPointsList { get; set; }
        public IReadOnlyCollection<SEOITestLoadDto> TestLoadList { get; set; }
    }
}
