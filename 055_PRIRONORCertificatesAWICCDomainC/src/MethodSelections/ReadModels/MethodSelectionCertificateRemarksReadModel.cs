namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels
{
    /// <summary> The stored reasons why tests or conveyors of the method selection were left out. </summary>
    public class MethodSelectionCertificateRemarksReadModel
    {
        public string EccentricityTestReason { get; set; }
        public string EccentricityTestReasonExplanation { get; set; }
        public string ReproducibilityTestReason { get; set; }
        public string ReproducibilityTestReasonExplanation { get; set; }
        public string NotAllConveyorsSelectedReason { get; set; }
        public string NotAllConveyorsSelectedReasonExplanation { get; set; }
    }
}
