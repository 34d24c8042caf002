/*
 * Exposes the certificate id string carried by an imported test setup.
 */
namespace PRIRONOR.Certificates.EP.Domain.Setup
{
    public interface IImportedTestSetupInfo
    {
        string CertificateId { get; }
    }
}
