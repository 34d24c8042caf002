/*
 * Carries the inputs for one certificate: contact, service provider and order, certificate id and
 * code, the device location from a shared domain type, and the certified device.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;

/// <summary>
/// Represents a Candidate class model certificate
/// </summary>
public sealed record CertificateCandidate
{
    public required string AssignmentContactData { get; init; }
    public required string ServiceProvider { get; init; }
    public required string ServiceOrder { get; init; }
    public required string CertificateId { get; init; }
    public required string CertificateCode { get; init; }
    public required NorreRo.Common.Domain.Titrators.Devices.Candidates.DeviceLocationCandidate DeviceLocation { get; init; }
    /// <summary>
    /// All members are required, so an object initializer must set each one.
    /// </summary>
    public required CertificateDeviceCandidate CertificateDevice { get; init; }
}
