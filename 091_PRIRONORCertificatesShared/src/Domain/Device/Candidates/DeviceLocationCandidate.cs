using System;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

/// <summary>
///     DDD-Entity: <c>DeviceLocationCandidate</c>.
/// </summary>
/// <remarks>
///     This type is here very similar to the type <c>DeviceLocation</c>.
/// </remarks>
public record DeviceLocationCandidate : IEquatable<DeviceLocationCandidate>
{
    /// <summary>
    ///     Gets the building where the device is placed at.
    /// </summary>
    /// <value>
    ///     A value containing the designation of the building where the device is placed at.
    /// </value>
    public string? Building { get; init; }

    /// <summary>
    ///     Gets the floor inside the building (if any) where device is placed at.
    /// </summary>
    /// <value>
    ///     A value containing the description of the floor.
    /// </value>
    public string? Floor { get; init; }

    /// <summary>
    ///     Gets the room inside the building (optionally: floor) where the device is placed at.
    /// </summary>
    /// <value>
    ///     A value containing the description of the room.
    /// </value>
    public string? Room { get; init; }

    /// <summary>
    ///     Gets the location notes.
    /// </summary>
    /// <value>
    ///     A value conaining a description regarding the location.
    /// </value>
    public string? Notes { get; init; }
}
