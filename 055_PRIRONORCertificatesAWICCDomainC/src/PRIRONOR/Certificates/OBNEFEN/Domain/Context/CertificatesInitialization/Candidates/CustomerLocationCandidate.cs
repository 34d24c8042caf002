/*
 * Mutable record holding a customer location as four free-text strings, each null until set.
 */
namespace PRIRONOR.Certificates.OBNEFEN.Domain.Context.CertificatesInitialization.Candidates
{
    public record CustomerLocationCandidate
    {
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }
}
