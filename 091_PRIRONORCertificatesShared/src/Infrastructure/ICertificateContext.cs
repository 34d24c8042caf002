/*
 * Holds which certificate is being worked on: a context name and a certificate code, both set
 * asynchronously through SetContext. The second overload also takes a path. OnFileExistsBehavior
 * picks what happens when a file already exists; it defaults to that enum's default value.
 */
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface ICertificateContext
    {
        string ContextName { get; }
        /// <summary>The current identifier of a certificate.</summary>
        string CertificateCode { get; }

        Task SetContext(string contextName, string certificateCode, CancellationToken cancellationToken, OnFileExistsBehavior onFileExistsBehavior = default(OnFileExistsBehavior));
        Task SetContext(string contextName, string certificateCode, string path, CancellationToken cancellationToken, OnFileExistsBehavior onFileExistsBehavior = default(OnFileExistsBehavior));
    }
}
