/*
 * Groups the setup, execution and results candidates of a dynamic eccentricity test with the test
 * identifier they belong to.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates
{
    public class DynamicEccentricityTestCandidate
    {
        public DynamicEccentricityTestSetupCandidate Setup { get; set; }
        public DynamicEccentricityTestExecutionCandidate Execution { get; set; }
        public DynamicEccentricityTestResultsCandidate Results { get; set; }
        public CertificateTestId TestId { get; set; }
    }
}
