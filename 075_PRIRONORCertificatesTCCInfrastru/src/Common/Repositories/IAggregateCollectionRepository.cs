/*
 * Contract for an asynchronous store of many aggregates keyed by their Id, with add-or-update,
 * lookup, listing and removal by key or all at once.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories
{
    public interface IAggregateCollectionRepository<TKey, TAggregate>
        where TAggregate : Entity<TKey>
        where TKey : IComparable<TKey>
    {
        Task AddOrUpdateToRepository(TAggregate entity, CancellationToken cancellationToken);
        Task<TAggregate> GetFromRepository(TKey key, CancellationToken cancellationToken);
        Task<IReadOnlyCollection<TAggregate>> GetAllFromRepository(CancellationToken cancellationToken);
        /// <summary>
        /// C# async methods cannot have out parameters, so implementations must assign entity
        /// before they return the task, which makes the lookup itself synchronous.
        /// </summary>
        Task<bool> TryGetFromRepository(TKey key, out TAggregate entity, CancellationToken cancellationToken);
        Task<bool> RemoveFromRepository(TKey key, CancellationToken cancellationToken);
        Task RemoveAllFromRepository(CancellationToken cancellationToken);
    }
}
