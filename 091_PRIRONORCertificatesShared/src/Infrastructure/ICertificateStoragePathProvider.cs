/*
 * Maps a certificate code to a storage path, and a context name to a storage name.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface ICertificateStoragePathProvider
    {
        string GetStoragePath(string certificateCode);
        string GetStorageName(string contextName);
    }
}
