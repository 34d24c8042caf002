/*
 * Carries the identifier of a test to abandon, plus a derived variant that also records a change
 * reason for auditing.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

public record AbandonTestCandidate
{
    public TestId TestId { get; init; }
}

public record AuditableAbandonTestCandidate : AbandonTestCandidate
{
    public ValueChangeReason Reason { get; init; }
}
