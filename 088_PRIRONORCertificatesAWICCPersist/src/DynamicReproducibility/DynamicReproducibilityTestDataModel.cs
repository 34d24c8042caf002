/*
 * State of one dynamic reproducibility test, shaped like the repeatability model: identity, setup,
 * readings, results, progress flags and the collect method. The class is sealed, so it cannot be
 * subclassed.
 */
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicReproducibility
{
    public sealed class DynamicReproducibilityTestDataModel
    {
        public CertificateTestIdDataModel TestId { get; set; }

        public DynamicReproducibilityTestExecutionDataModel Execution { get; set; }

        public DynamicReproducibilityTestSetupDataModel Setup { get; set; }

        public DynamicReproducibilityTestResultsDataModel Results { get; set; }

        public bool TestSentToAWI { get; set; }

        public bool TestResultsCollected { get; set; }

        public bool Completed { get; set; }

        public DateTimeOffset? CompletedTimestamp { get; set; }

        /// <summary>
        /// Held as free text here, while method selection types the same setting as an enum.
        /// </summary>
        public string IndicationCollectMethod { get; set; }
    }
}
