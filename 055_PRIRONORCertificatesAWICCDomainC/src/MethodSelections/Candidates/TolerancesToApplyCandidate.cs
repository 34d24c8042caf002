/*
 * Independent tolerance flags; nothing here stops None from being true together with other
 * choices, so several may be true at once.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public class TolerancesToApplyCandidate
{
    public bool None { get; set; } = default!;
    public bool OimlInitial { get; set; } = default!;
    public bool OimlInService { get; set; } = default!;
    public bool NistAcceptance { get; set; } = default!;
    public bool NistMaintenance { get; set; } = default!;
    public bool CustomTolerance { get; set; } = default!;
}
