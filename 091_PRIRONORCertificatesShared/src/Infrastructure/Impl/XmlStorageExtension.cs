/*
 * Gives "xml" as the file extension for certificate storage.
 */
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.Shared.Infrastructure.Impl
{
    public class XmlStorageExtension : ICertificateStorageExtension
    {
        public string Extension => "xml";
    }
}
