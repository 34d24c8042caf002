/*
 * Read-only view over a caller's dictionary that offers lookup by key and by position. Nothing is
 * copied, so changes to the dictionary show through the view.
 */
using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class IndexableReadOnlyIndex<TKey, TValue> : IIndexableReadOnlyIndex<TKey, TValue>
    {
        public IndexableReadOnlyIndex([NotNull] IDictionary<TKey, TValue> sourceDictionary)
        {
            _sourceDictionary = sourceDictionary;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return _sourceDictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count => _sourceDictionary.Count;


        /// <summary>
        /// The position is found by walking Values with ElementAt. It therefore follows the
        /// dictionary's own enumeration order and can cost a full scan per access.
        /// </summary>
        public TValue this[int index] => _sourceDictionary.Values.ElementAt(index);

        public TValue this[TKey key] => _sourceDictionary[key];


        public bool TryGetValue(TKey key, out TValue value)
        {
            return _sourceDictionary.TryGetValue(key, out value);
        }

        public bool ContainsKey(TKey key)
        {
            return _sourceDictionary.ContainsKey(key);
        }

        private readonly IDictionary<TKey, TValue> _sourceDictionary;
    }
}
