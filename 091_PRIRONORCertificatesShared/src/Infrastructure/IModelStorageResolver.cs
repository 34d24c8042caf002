/*
 * Asynchronous storage for one model of type T. The model is read with Get or TryGet, written with
 * Set and removed with Delete. Its location and certificate code can also be queried.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface IModelStorageResolver<T>
    {
        Task<T> TryGet(CancellationToken cancellationToken);
        Task<T> Get(CancellationToken cancellationToken);
        Task Set(T model, CancellationToken cancellationToken);
        Task Delete(CancellationToken cancellationToken);
        Task<string> GetLocation(CancellationToken cancellationToken);
        Task<string> GetCertificateCode(CancellationToken cancellationToken);
    }
}
