/*
 * Describes the certified device with a numeric id plus model, serial number, manufacturer, asset
 * number and software version, each required when the record is created.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;

/// <summary>
/// Represents a Candidate class model certificate device
/// </summary>
public sealed record CertificateDeviceCandidate
{
    public required int Id { get; init; }
    public required string ModelName { get; init; }
    public required string SerialNumber { get; init; }
    public required string Manufacturer { get; init; }
    public required string AssetNumber { get; init; }
    public required string SoftwareVersion { get; init; }
}
