/*
 * Init-only record carrying the CertificateStages value for certificate options.
 */
using PRIRONOR.Certificates.Shared.Enums;


namespace PRIRONOR.Certificates.Shared.Domain.Certificate.Candidates
{
    public record CertificateOptionsCandidate
    {
        public CertificateStages Stages { get; init; }
    }
}
