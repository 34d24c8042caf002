/*
 * Holds the raw setup, results, test identifier and execution data of one dynamic reproducibility
 * test as settable properties, with no checks.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates
{
    public class DynamicReproducibilityTestCandidate
    {
        public DynamicReproducibilityTestSetupCandidate Setup { get; set; }

        public DynamicReproducibilityTestResultsCandidate Results { get; set; }

        public CertificateTestIdCandidate TestId { get; set; }

        public DynamicReproducibilityTestExecutionCandidate Execution { get; set; }
    }

    public class DynamicReproducibilityTestExecutionCandidate
    {
        /// <summary>
        /// Only code inside this class can assign the collection; outside callers can only read it.
        /// </summary>
        public IReadOnlyCollection<DynamicReproducibilityTestIndicationCandidate> Indications { get; private set; }
    }
}
