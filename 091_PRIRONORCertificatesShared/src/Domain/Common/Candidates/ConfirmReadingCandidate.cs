/*
 * Immutable input naming the test reading to confirm; it holds just the reading identifier and
 * validates nothing.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

public record ConfirmReadingCandidate
{
    public TestReadingId ReadingId { get; init; }
}
