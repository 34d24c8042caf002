/*
 * Holds the code string that identifies this kind of certificate.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain;

public static class BurCalCertConsts
{
    public const string CertificateCode = "BurCalCert";
}
