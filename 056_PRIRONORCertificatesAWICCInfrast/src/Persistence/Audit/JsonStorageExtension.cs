/*
 * Supplies "json" as the certificate storage file extension.
 */
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit
{
    public class JsonStorageExtension : ICertificateStorageExtension
    {
        public string Extension => "json";
    }
}
