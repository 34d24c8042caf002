/*
 * Holds the stored state of one static repeatability test: identifier, setup, execution with
 * indications, results, and progress flags for send, collect and completion.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability
{
    [Serializable]
    public class StaticRepeatabilityTestDataModel
    {
        /// <summary>
        /// Uses a repeatability-specific identifier type, unlike the other static tests, which use
        /// the shared certificate test id.
        /// </summary>
        public StaticRepeatabilityTestIdDataModel? TestId { get; set; }
        public StaticRepeatabilityTestSetupDataModel? Setup { get; set; }
        public StaticRepeatabilityTestExecutionDataModel? Execution { get; set; }
        public StaticRepeatabilityTestResultsDataModel? Results { get; set; }
        public bool TestSentToAWI { get; set; }
        public bool TestResultsCollected { get; set; }
        /// <summary>
        /// Named IsCompleted here, while the SEOI and eccentricity models use Completed.
        /// </summary>
        public bool IsCompleted { get; set; }
        public DateTimeOffset? CompletedTimestamp { get; set; }
        public string? IndicationCollectMethod { get; set; }
    }
}
