/*
 * Free-text certificate remarks: a reason and an explanation for the eccentricity test, for the
 * reproducibility test, and for not selecting all conveyors.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class MethodSelectionCertificateRemarksSpecData
{
    public string? EccentricityTestReason { get; set; }

    public string? EccentricityTestReasonExplanation { get; set; }

    public string? ReproducibilityTestReason { get; set; }

    public string? ReproducibilityTestReasonExplanation { get; set; }

    public string? NotAllConveyorsSelectedReason { get; set; }

    public string? NotAllConveyorsSelectedReasonExplanation { get; set; }
}
