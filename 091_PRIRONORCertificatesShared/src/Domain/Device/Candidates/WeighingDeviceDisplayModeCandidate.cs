using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

/// <summary>
///     DDD-Entity: <c>WeighingDeviceDisplayModeCandidate</c>.
/// </summary>
/// <remarks>
///     This type is here very similar to the type <c>WeighingDeviceDisplayMode</c>.
/// </remarks>
public record WeighingDeviceDisplayModeCandidate : IEquatable<WeighingDeviceDisplayModeCandidate>
{
    /// <summary>
    ///     Gets the selected display type of the weighing device.
    /// </summary>
    /// <value>
    ///     A value containing the display type selected.
    /// </value>
    public DeviceDisplayMode DisplayType { get; init; }

    /// <summary>
    ///     Gets the sample weight value for the high display resolution mode.
    /// </summary>
    /// <value>
    ///     A value containing the sample weight value; or <c>null</c> if none was selected.
    /// </value>
    public Numeric? HighResolutionValue { get; init; }
}
