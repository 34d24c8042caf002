/*
 * Stores a certificate id string and returns it on request.
 */
namespace PRIRONOR.Certificates.Shared.Repositories
{
    public interface ICertificateIdStorage
    {
        void Store(string certificateId);
        string GetCertificateId();
    }
}
