/*
 * Plain settable holder of two additional-service flags, each false until a caller sets it.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public sealed class AdditionalServicesCandidate
{
    public bool PerformanceVerification { get; set; } = default!;

    public bool PreventiveMaintenance { get; set; } = default!;
}
