/*
 * State of one dynamic repeatability test, kept as plain settable properties for serialization:
 * its identity, setup, execution readings, result, the flags that mark its progress and the
 * collect method as text.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability
{
    public class DynamicRepeatabilityTestDataModel
    {
        public CertificateTestIdDataModel TestId { get; set; }

        public DynamicRepeatabilityTestExecutionDataModel Execution { get; set; }

        public DynamicRepeatabilityTestResultDataModel Result { get; set; }

        public DynamicRepeatabilityTestSetupDataModel Setup { get; set; }

        public bool TestSentToAWI { get; set; }

        public bool TestResultsCollected { get; set; }

        public bool Completed { get; set; }

        /// <summary>
        /// Nullable, so it stays null until a completion time is stored; nothing in this class
        /// keeps it in step with Completed.
        /// </summary>
        public DateTimeOffset? CompletedTimestamp { get; set; }

        public string IndicationCollectMethod { get; set; }
    }
}
