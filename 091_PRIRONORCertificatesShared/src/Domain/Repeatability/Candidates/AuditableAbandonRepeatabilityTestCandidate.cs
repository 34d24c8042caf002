using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates
{
    /// <inheritdoc />
    public record AuditableAbandonRepeatabilityTestCandidate : AuditableAbandonTestCandidate
    {
    }
}
