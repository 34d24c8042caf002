/*
 * Immutable input carrying one internal memo string for a customer; it performs no validation.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

public record MemoCandidate
{
    public string InternalMemo { get; init; }
}
