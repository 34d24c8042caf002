/*
 * Describes one burette device as an immutable record, whose properties must all be set at
 * creation and which compares by value.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
public sealed record BuretteReadModel
{
    public required int DeviceId { get; init; }
    public required string DisplayVolume { get; init; }
    public required string SerialNumber { get; init; }
    public required string ModelName { get; init; }
    public required string Manufacturer { get; init; }
    public required string AssetNumber { get; init; }
    public required string SoftwareVersion { get; init; }
    /// <summary>
    /// Stored as a ready-made flag, since the record computes nothing itself.
    /// </summary>
    public required bool CanBeEdited { get; init; }
}
