/*
 * Supplies the certificate storage file extension; the path builder adds the dot.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    public class JsonStorageExtension : ICertificateStorageExtension
    {
        public string Extension => "json";
    }
}
