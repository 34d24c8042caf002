/*
 * Plain holder of the two legal service flags, each false until a caller sets it.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public sealed class LegalServicesCandidate
{
    public bool LegalVerification { get; set; } = default!;

    public bool LegalCertification { get; set; } = default!;
}
