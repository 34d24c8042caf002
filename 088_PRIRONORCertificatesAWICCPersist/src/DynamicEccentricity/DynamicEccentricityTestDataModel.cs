using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity
{
    public sealed class DynamicEccentricityTestDataModel
    {
        public CertificateTestIdDataModel TestId { get; set; }

        public DynamicEccentricityTestSetupDataModel Setup { get; set; }

        public DynamicEccentricityTestExecutionDataModel Execution { get; set; }

        public DynamicEccentricityTestResultsDataModel Results { get; set; }
    }
}
