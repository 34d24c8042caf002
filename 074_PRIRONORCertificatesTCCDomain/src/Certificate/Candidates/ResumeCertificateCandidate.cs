/*
 * Groups the certificate candidate with customer, contact, device location and memo candidates;
 * all five are required init-only properties, so a caller must supply each when building the
 * object.
 */
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates
{
    public class ResumeCertificateCandidate
    {
        public required CertificateCandidate Certificate { get; init; }
        public required CustomerCandidate Customer { get; init; }
        public required CustomerContactCandidate CustomerContact { get; init; }
        public required DeviceLocationCandidate DeviceLocation { get; init; }
        public required MemoCandidate Memo { get; init; }
    }
}
