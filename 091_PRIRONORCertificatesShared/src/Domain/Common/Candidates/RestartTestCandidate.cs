/*
 * Records naming the test to restart. The auditable variant adds a change reason, and both are
 * init-only, so they are fixed once built.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

public record RestartTestCandidate
{
    public TestId TestId { get; init; } = null!;
}

public record AuditableRestartTestCandidate : RestartTestCandidate
{
    public ValueChangeReason Reason { get; init; }
}
