using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity
{
    public sealed class DynamicEccentricityTestDataModel
    {
        public CertificateTestIdDataModel TestId { get; set; }

        public DynamicEccentricityTestSetupDataModel Setup { get; set; }

        public DynamicEccentricityTestExecutionDataModel Execution { get; set; }

        public DynamicEccentricityTestResultsDataModel Results { get; set; }

        public bool IsOimlClosest3WeighingTest { get; set; }

        public bool LeftTestSentToAWI { get; set; }

        public bool RightTestSentToAWI { get; set; }

        public bool LeftTestResultsCollected { get; set; }

        public bool RightTestResultsCollected { get; set; }

        public bool Completed { get; set; }

        public DateTimeOffset? CompletedTimestamp { get; set; }
    }
}
