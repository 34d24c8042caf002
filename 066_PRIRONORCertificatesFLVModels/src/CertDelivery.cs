/*
 * Two ways to deliver a certificate: Fax as 0, Email as 1.
 */
namespace PRIRONOR.Certificates.FLV.Models {
    public enum CertDelivery { Fax, Email }
}
