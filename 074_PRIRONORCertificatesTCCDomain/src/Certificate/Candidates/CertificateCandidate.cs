/*
 * Carries certificate header data as strings plus a nested device candidate; all nine properties
 * are required and init-only, so an object initializer must set each one and none can change
 * afterwards.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates
{
    public class CertificateCandidate
    {
        public required string AssignmentContactData { get; init; }
        public required string ServiceProvider { get; init; }
        public required string ServiceOrder { get; init; }
        public required string CertificateId { get; init; }
        public required string CertificateCode { get; init; }
        public required string SystemTag { get; init; }
        public required string ServiceToolVersion { get; init; }
        public required string TechnicianFullName { get; init; }
        public required CertificateDeviceCandidate CertificateDevice { get; init; }
    }
}
