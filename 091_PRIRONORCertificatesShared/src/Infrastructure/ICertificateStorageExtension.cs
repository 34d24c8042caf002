/*
 * Supplies the extension string used for certificate storage.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface ICertificateStorageExtension
    {
        string Extension { get; }
    }
}
