using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

/// <summary>
///     DDD-Value Object: <c>WeighingDeviceTestConditionsCandidate</c>.
/// </summary>
/// <remarks>
///     This type is here very similar to the type <c>WeighingDeviceTestConditions</c>.
/// </remarks>
public record WeighingDeviceTestConditionsCandidate : IEquatable<WeighingDeviceTestConditionsCandidate>
{
    /// <summary>
    ///     Gets the indication if the as-found verification will be skipped.
    /// </summary>
    /// <value>
    ///     A flag determining if the as-found verification will be skipped.
    /// </value>
    public bool SkipAsFoundTesting { get; init; }

    /// <summary>
    ///     Gets the indication if sensitivity-adjustments prior to the default as-found verification process are done .
    /// </summary>
    /// <value>
    ///     A flag determining if sensitivity-adjustments prior to the default as-found verification process are done.
    /// </value>
    public bool ASensAdjPrioToAsFound { get; init; }

    /// <summary>
    ///     Gets the type of the weights in use for the verification.
    /// </summary>
    /// <value>
    ///     A value defining the type of the weights in use.
    /// </value>
    /// <remarks>
    ///     <see cref="AdjustmentWeightType.Internal" /> -- Test-Weights are weights built into the scale (e.g. motorized
    ///     weights). <see cref="AdjustmentWeightType.External" /> -- Test-Weights are external weights. If additional
    ///     weighting cases (respectively weights) are used, play the important weighting case (respectively weights) and
    ///     the
    ///     additional weighting cases (respectively the additional weight). <see cref="AdjustmentWeightType.None" /> --
    ///     Test-Weights
    ///     are not applicable. No additional external weight is used.
    /// </remarks>
    public AdjustmentWeightType WeightType { get; init; }

    /// <summary>
    ///     Gets the note associated with the test - conditions.
    /// </summary>
    public string? Note { get; init; }
}
