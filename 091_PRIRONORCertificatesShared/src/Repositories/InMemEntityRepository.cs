/*
 * Two in-memory repositories: one keeps a single entity in a field, the other keeps entities in a
 * dictionary by key. Each method returns an already completed task and ignores its cancellation
 * token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Repositories
{
    public class InMemEntityRepository<TEntity>: IEntityRepository<TEntity>  where TEntity: class
    {
        /// <summary>
        /// Holds at most one entity, and adding replaces whatever was held before.
        /// </summary>
        private TEntity _cache;

        public Task AddToRepository(TEntity entity, CancellationToken cancellationToken)
        {
            _cache = entity;

            return Task.CompletedTask;
        }

        public Task<TEntity> GetFromRepository(CancellationToken cancellationToken) => Task.FromResult(_cache);

        public Task<bool> RemoveFromRepository(CancellationToken cancellationToken)
        {
            _cache = null;

            // Reports true even when nothing was held.
            return Task.FromResult(true);
        }

        public Task<bool> TryGetFromRepository(out TEntity entity, CancellationToken cancellationToken)
        {
            // The out value is set at once, and the task is true only when an entity is held.
            entity = _cache;

            return Task.FromResult(entity != null);
        }
    }

    public class InMemEntityRepository<TEntity, TKey>: IEntityRepository<TEntity, TKey>
    {
        readonly Dictionary<TKey, TEntity> _cache = new Dictionary<TKey, TEntity>();

        public Task AddToRepository(TKey key, TEntity entity, CancellationToken cancellationToken)
        {
            // A duplicate key keeps the first entity and drops the new one without error.
            if (!_cache.ContainsKey(key))
            {
                _cache.Add(key, entity);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// A missing key makes the indexer throw KeyNotFoundException at the call, before any task
        /// exists.
        /// </summary>
        public Task<TEntity> GetFromRepository(TKey key, CancellationToken cancellationToken) => Task.FromResult(_cache[key]);

        public Task<bool> RemoveFromRepository(TKey key, CancellationToken cancellationToken) => Task.FromResult(_cache.Remove(key));

        public Task<bool> TryGetFromRepository(TKey key, out TEntity entity, CancellationToken cancellationToken) => Task.FromResult(_cache.TryGetValue(key, out entity));
    }
}
