/*
 * Creates import certificate caches per certificate id; Clear's id defaults to null.
 */
namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl
{
    public interface IImportCertificateCacheFactory
    {
        IImportCertificateCache CreateImportCertificateCache(string certificateId);
        void Clear(string certificateId = null);
    }
}
