/*
 * Keeps aggregates in a dictionary keyed by their Id and answers every call synchronously with an
 * already completed task; the cancellation tokens are accepted but not read. Lookups and removals
 * by key reject a null key, while GetFromRepository throws for an unknown key and the Try and
 * Remove methods report it with false instead.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories
{
    public class InMemoryAggregateCollectionRepository<TKey, TAggregate> : IAggregateCollectionRepository<TKey, TAggregate>
        where TAggregate : Entity<TKey>
        where TKey : IComparable<TKey>
    {
        #region [  FIELDS / PROPERTIES  ]

        private readonly Dictionary<TKey, TAggregate> _cache = new Dictionary<TKey, TAggregate>();

        #endregion

        #region [   METHODS   ]

        public Task AddOrUpdateToRepository(TAggregate entity, CancellationToken cancellationToken)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // The indexer overwrites any entry with the same Id, so adding and updating are one
            // operation: storing a second aggregate with Id 5 replaces the first.
            _cache[entity.Id] = entity;
            return Task.CompletedTask;
        }

        public Task<TAggregate> GetFromRepository(TKey key, CancellationToken cancellationToken)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            // An unknown key throws KeyNotFoundException, for example asking for key 7 when only 5
            // is stored; use TryGetFromRepository to avoid the exception.
            if (!_cache.ContainsKey(key))
                throw new KeyNotFoundException($"Key {key} could not be found");

            return Task.FromResult(_cache[key]);
        }

        public Task<IReadOnlyCollection<TAggregate>> GetAllFromRepository(CancellationToken cancellationToken)
        {
            return Task.FromResult(_cache.Values.AsReadOnlyCollection());
        }

        public Task<bool> RemoveFromRepository(TKey key, CancellationToken cancellationToken)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            // Dictionary.Remove returns false for an absent key rather than throwing, and that
            // flag is passed straight back.
            if (!_cache.Remove(key))
                return Task.FromResult(false);

            return Task.FromResult(true);
        }

        public Task RemoveAllFromRepository(CancellationToken cancellationToken)
        {
            _cache.Clear();

            return Task.CompletedTask;
        }

        public Task<bool> TryGetFromRepository(TKey key, out TAggregate entity, CancellationToken cancellationToken)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            // The out value is filled before the task is returned; on a miss it is the default,
            // null for these reference-type aggregates.
            return Task.FromResult(_cache.TryGetValue(key, out entity));
        }

        #endregion
    }
}
