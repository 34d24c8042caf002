/*
 * A read-only, keyed view over a dictionary. Lookups through the indexer go to a callback when the
 * key is absent, while TryGetValue and ContainsKey simply report absence. Enumerating yields
 * entities only, not key-value pairs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.Shared
{
    public class EntitiesIndex<TKey, TEntity> : IEntityCollection<TKey, TEntity>
    {
        private readonly Action<TKey> _onEntityNotFoundAction;
        private readonly ReadOnlyDictionary<TKey, TEntity> _wrappedDictionary;

        public EntitiesIndex(IDictionary<TKey, TEntity> dictionary, Action<TKey> onEntityNotFoundAction)
        {
            if (dictionary == null) throw new ArgumentNullException(nameof(dictionary));

            // Without a callback, a missing key throws ArgumentOutOfRangeException whose parameter
            // name is "key".
            _onEntityNotFoundAction = onEntityNotFoundAction ?? (key => throw new ArgumentOutOfRangeException(nameof(key)));
            // ReadOnlyDictionary wraps the given dictionary rather than copying it, so later
            // changes made by its owner show through this index.
            _wrappedDictionary = new ReadOnlyDictionary<TKey, TEntity>(dictionary);
        }

        public int Count => _wrappedDictionary.Count;

        public bool ContainsKey(TKey key) => _wrappedDictionary.ContainsKey(key);

        public bool TryGetValue(TKey key, out TEntity value) => _wrappedDictionary.TryGetValue(key, out value);

        public TEntity this[TKey key]
        {
            get
            {
                // If the callback returns instead of throwing, the indexer returns
                // default(TEntity), for example null for reference types.
                if (!_wrappedDictionary.TryGetValue(key, out var entity))
                {
                    _onEntityNotFoundAction(key);
                }

                return entity;
            }
        }

        public IEnumerable<TKey> Keys => _wrappedDictionary.Keys;

        public IEnumerable<TEntity> Values => _wrappedDictionary.Values;

        public IEnumerator<TEntity> GetEnumerator() => _wrappedDictionary.Values.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
