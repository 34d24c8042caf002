/*
 * Mutable set of certificate input fields: assignment contact, service provider, service order,
 * certificate id and code, plus a plain integer device id.
 */
namespace PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates
{
    public class CertificateCandidate
    {
        public string AssignmentContactData { get; set; }

        public string ServiceProvider { get; set; }

        public string ServiceOrder { get; set; }
        public string CertificateId { get; set; }
        public string CertificateCode { get; set; }

        public int DeviceId { get; set; }
    }
}
