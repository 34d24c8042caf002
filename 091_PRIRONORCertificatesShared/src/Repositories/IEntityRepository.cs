/*
 * Two repository contracts: one holds a single entity of a reference type, the other holds
 * entities by a contravariant key TKey. Each supports add, get, try-get and remove, and all of
 * these are asynchronous.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Repositories
{
    public interface IEntityRepository<TEntity>
        where TEntity : class
    {
        Task AddToRepository(TEntity entity, CancellationToken cancellationToken);
        Task<TEntity> GetFromRepository(CancellationToken cancellationToken);
        /// <summary>
        /// Because of the out parameter, an implementation cannot be an async method; it must set
        /// entity before it returns the task.
        /// </summary>
        Task<bool> TryGetFromRepository(out TEntity entity, CancellationToken cancellationToken);
        Task<bool> RemoveFromRepository(CancellationToken cancellationToken);
    }

    public interface IEntityRepository<TEntity, in TKey>
    {
        Task AddToRepository(TKey key, TEntity entity, CancellationToken cancellationToken);
        Task<TEntity> GetFromRepository(TKey key, CancellationToken cancellationToken);
        Task<bool> TryGetFromRepository(TKey key, out TEntity entity, CancellationToken cancellationToken);
        Task<bool> RemoveFromRepository(TKey key, CancellationToken cancellationToken);
    }
}
