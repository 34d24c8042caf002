/*
 * Top-level input gathering every selection group plus a MID flag; each nested group starts as
 * null until assigned, AdditionalServices included, even though it is declared non-nullable.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public class MethodSelectionCandidate
{
    public CalibrationServicesCandidate? CalibrationServices { get; set; } = default!;
    public LegalServicesCandidate? LegalServices { get; set; } = default!;
    public AdditionalServicesCandidate AdditionalServices { get; set; } = default!;
    public TolerancesToApplyCandidate? TolerancesToApply { get; set; } = default!;
    public TestMethodsCandidate? TestMethods { get; set; } = default!;
    public TestPlanMatrixCandidate? TestPlanMatrix { get; set; } = default!;
    public bool MID { get; set; } = default!;
}
