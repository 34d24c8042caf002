/*
 * Read-only keyed lookup of entities that wraps a caller's dictionary and lets the caller decide
 * what a missing key means. The constructor stores a not-found callback, defaulting to one that
 * throws ArgumentOutOfRangeException. The indexer runs that callback on a miss, while TryGetValue
 * and ContainsKey never call it.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class EntitiesIndex<TKey, TEntity> : IEntityCollection<TKey, TEntity>
    {
        public EntitiesIndex(IDictionary<TKey, TEntity> dictionary, [CanBeNull]Action<TKey> onEntityNotFoundAction)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            _onEntityNotFoundAction = onEntityNotFoundAction ?? (key => throw new ArgumentOutOfRangeException(nameof(key)));
            // ReadOnlyDictionary wraps rather than copies, so later changes to the source
            // dictionary show through this index.
            _wrappedDictionary = new ReadOnlyDictionary<TKey, TEntity>(dictionary);
        }

        public int Count => _wrappedDictionary.Count;


        public bool ContainsKey(TKey key)
        {
            return _wrappedDictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TEntity value)
        {
            return _wrappedDictionary.TryGetValue(key, out value);
        }

        public TEntity this[TKey key]
        {
            get
            {
                // If the callback returns instead of throwing, value stays as TryGetValue left it,
                // which is default(TEntity), and that value is returned.
                if (!_wrappedDictionary.TryGetValue(key, out var @value))
                {
                    _onEntityNotFoundAction.Invoke(key);
                }

                return value;
            }
        }

        public IEnumerable<TKey> Keys => _wrappedDictionary.Keys;

        public IEnumerable<TEntity> Values => _wrappedDictionary.Values;


        /// <summary>
        /// Enumerates the entities only, not key-value pairs.
        /// </summary>
        public IEnumerator<TEntity> GetEnumerator()
        {
            return _wrappedDictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private readonly Action<TKey> _onEntityNotFoundAction;
        private readonly ReadOnlyDictionary<TKey, TEntity> _wrappedDictionary;
    }
}
