/*
 * Cache for one domain model: it can add or update the model, remove it, try to add it, or try to
 * get it. The Try methods return a validation state instead of a result when they fail.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public interface IDataRepositoryCache<TDomainModel>
    {
        Task AddOrUpdateAsync(TDomainModel domainModel, CancellationToken cancellationToken);
        Task<bool> RemoveAsync(CancellationToken cancellationToken);
        Task<Result<global::MediatR.Unit, IValidationState>> TryAddAsync(TDomainModel domainObj, CancellationToken cancellationToken);
        Task<Result<TDomainModel, IValidationState>> TryGetAsync(CancellationToken cancellationToken);
    }
}
