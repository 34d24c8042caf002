using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared
{
    /// <summary>
    /// Wrapper to provide read-only access but with modifiability from inside.
    /// Reference to the underlying list is known, but changes will not be returned.
    /// </summary>
    /// <typeparam name="TKey">Type of keys in the dictionary.</typeparam>
    /// <typeparam name="TValue">Type of objects stored in the dictionary.</typeparam>
    public class IndexableReadOnlyIndex<TKey, TValue> : IIndexableReadOnlyIndex<TKey, TValue>
    {
        /// <summary>
        /// Wraps the dictionary without copying. A null dictionary is not rejected here and fails
        /// on first use.
        /// </summary>
        private readonly IDictionary<TKey, TValue> _sourceDictionary;

        public IndexableReadOnlyIndex(IDictionary<TKey, TValue> sourceDictionary)
        {
            _sourceDictionary = sourceDictionary;
        }

        public IEnumerator<TValue> GetEnumerator() => _sourceDictionary.Values.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public int Count => _sourceDictionary.Count;

        /// <summary>
        /// Position follows the dictionary's own Values order, and each access walks the values, so
        /// looping over i is quadratic.
        /// </summary>
        public TValue this[int i] => _sourceDictionary.Values.ElementAt(i);

        /// <summary>
        /// A missing key throws KeyNotFoundException, with no not-found callback.
        /// </summary>
        public TValue this[TKey key] => _sourceDictionary[key];

        public bool TryGetValue(TKey key, out TValue value) => _sourceDictionary.TryGetValue(key, out value);

        public bool ContainsKey(TKey key) => _sourceDictionary.ContainsKey(key);
    }
}
