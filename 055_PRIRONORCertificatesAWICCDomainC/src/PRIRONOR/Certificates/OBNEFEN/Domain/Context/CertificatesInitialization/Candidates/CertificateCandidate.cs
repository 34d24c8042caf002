/*
 * Mutable record that gathers the raw values for setting up a certificate: plain strings plus
 * nested customer, contact, memo and device candidate records. As a record, two instances are
 * equal when all their property values are equal.
 */
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;


namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates
{
    /// <summary>
    /// This is the Candidate class for initializing a Certificate.
    /// </summary>
    public record CertificateCandidate
    {
        public string CertificateCode { get; set; }
        public string CertificateId { get; set; }
        public string ServiceProvider { get; set; }
        public string AssignmentContactData { get; set; }
        public CustomerCandidate CustomerCandidate { get; set; }
        public CustomerContactCandidate CustomerContactCandidate { get; set; }
        /// <summary>
        /// Starts as a new empty MemoCandidate, so it is not null unless set to null; the other
        /// nested candidates start null.
        /// </summary>
        public MemoCandidate InternalMemo { get; set; } = new MemoCandidate();
        public DeviceCandidate DeviceCandidate { get; set; }
        public string CurrentStage { get; set; }
    }
}
