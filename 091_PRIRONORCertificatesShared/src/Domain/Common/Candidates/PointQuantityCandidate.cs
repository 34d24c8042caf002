/*
 * Immutable input pairing a test identifier with the number of points requested for it.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

public record PointQuantityCandidate
{
    /// <summary>
    /// Being unsigned, the count can never be negative, but zero is not rejected here.
    /// </summary>
    public uint NumberOfPoints { get; init; }

    public TestId TestId { get; init; }
}
