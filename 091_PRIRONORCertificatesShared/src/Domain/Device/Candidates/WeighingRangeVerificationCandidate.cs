using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

/// <summary>
///     DDD-Value Object: <c>WeighingRangeVerificationCandidate</c>.
/// </summary>
/// <remarks>
///     This type is here very similar to the type <c>WeighingRangeVerification</c>.
/// </remarks>
public record WeighingRangeVerificationCandidate : IEquatable<WeighingRangeVerificationCandidate>
{
    /// <summary>
    ///     Gets the range-ID this value object is about
    /// </summary>
    public WeighingRangeId RangeId { get; init; }

    /// <summary>
    ///     Gets the scale division.
    /// </summary>
    /// <value>
    ///     A value representing the scale division; or <c>null</c> if none applied.
    /// </value>
    public decimal? Verification { get; init; }
}
