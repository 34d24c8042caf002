/*
 * Restores a model of type T asynchronously, with support for cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface ICertificateRestoreService<T>
    {
        Task<T> Restore(CancellationToken cancellationToken);
    }
}
