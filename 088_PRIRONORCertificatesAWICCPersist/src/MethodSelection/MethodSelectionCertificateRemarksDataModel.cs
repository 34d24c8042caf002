/*
 * Free-text reasons and explanations, recorded as certificate remarks, for three method selection
 * choices: the eccentricity test, the reproducibility test and leaving some conveyors unselected.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection
{
    public sealed class MethodSelectionCertificateRemarksDataModel
    {
        public string EccentricityTestReason { get; set; }

        public string EccentricityTestReasonExplanation { get; set; }

        public string ReproducibilityTestReason { get; set; }

        public string ReproducibilityTestReasonExplanation { get; set; }

        public string NotAllConveyorsSelectedReason { get; set; }

        public string NotAllConveyorsSelectedReasonExplanation { get; set; }
    }
}
