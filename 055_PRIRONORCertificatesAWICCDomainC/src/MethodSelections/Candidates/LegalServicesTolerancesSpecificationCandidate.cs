/*
 * Groups the legal service flags, the tolerance flags and a MID flag; both nested objects start as
 * null until they are assigned.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public sealed class LegalServicesTolerancesSpecificationCandidate
{
    public LegalServicesCandidate LegalServices { get; set; } = default!;
    public TolerancesToApplyCandidate TolerancesToApply { get; set; } = default!;
    public bool MID { get; set; } = default!;
}
