using System;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

/// <summary>
///     DDD-Value Object: <c>TerminalDataCandidate</c>.
/// </summary>
/// <remarks>
///     This type is here very similar to the type <c>TerminalData</c>.
/// </remarks>
public record TerminalDataCandidate : IEquatable<TerminalDataCandidate>
{
    /// <summary>
    ///     Gets the model of the terminal the device is part of.
    /// </summary>
    /// <value>
    ///     A value containing the model description of the terminal the device is part of.
    /// </value>
    public string? TerminalModel { get; init; }

    /// <summary>
    ///     Gets the asset-no of the terminal the device is part of.
    /// </summary>
    /// <value>
    ///     A value containing the asset-no of the terminal the device is part of.
    /// </value>
    public string? TerminalAssetNo { get; init; }

    /// <summary>
    ///     Gets the serial-no of the terminal the device is part of.
    /// </summary>
    /// <value>
    ///     A value containing the serial-no of the terminal the device is part of.
    /// </value>
    public string? TerminalSerialNo { get; init; }
}
