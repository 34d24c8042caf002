/*
 * Holds reason texts for the eccentricity, reproducibility and unselected-conveyor remarks, each
 * paired with an explanation, plus a flag for open remarks; every string starts as null until
 * assigned.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public class MethodSelectionCertificateRemarksCandidate
{
    public string EccentricityTestReason { get; set; } = default!;
    public string EccentricityTestReasonExplanation { get; set; } = default!;
    public string ReproducibilityTestReason { get; set; } = default!;
    public string ReproducibilityTestReasonExplanation { get; set; } = default!;
    public string NotAllConveyorsSelectedReason { get; set; } = default!;
    public string NotAllConveyorsSelectedReasonExplanation { get; set; } = default!;
    public bool OpenRemarksDisabled { get; set; } = default!;
}
