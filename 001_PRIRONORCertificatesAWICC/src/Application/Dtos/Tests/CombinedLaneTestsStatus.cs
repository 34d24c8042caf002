/*
 * Per-lane summary that pairs a lane number and certificate stage with the status of that lane's
 * static test and of its dynamic test.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests
{
    public class CombinedLaneTestsStatus
    {
        public int LaneNo { get; set; }
        public CertificateStage Stage { get; set; }
        public TestStatus StaticTestStatus { get; set; }
        public TestStatus DynamicTestStatus { get; set; }
    }
}
