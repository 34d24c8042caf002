/*
 * Implements one side of a map as a thin wrapper over a supplied dictionary, delegating every
 * operation to it and presenting pairs as tuples.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.ValueMap
{
    public class Indexer<T1, T2> : IMapIndexer<T1, T2>
    {
        private readonly IDictionary<T1, T2> _dictionary;

        public Indexer(IDictionary<T1, T2> dictionary)
        {
            // The dictionary is held by reference, so writes made through this indexer land in the
            // owner's dictionary, such as one side of a Map.
            _dictionary = dictionary ?? throw new ArgumentNullException(nameof(dictionary));
        }

        public T2 this[T1 index]
        {
            get => _dictionary[index];
            set => _dictionary[index] = value;
        }

        public bool TryGet(T1 index, out T2 value) => _dictionary.TryGetValue(index, out value);

        public bool HasIndex(T1 index) => _dictionary.ContainsKey(index);

        public IEnumerable<Tuple<T1, T2>> GetAllMaps()
        {
            // Select is lazy, so the pairs are read from the dictionary when the result is
            // enumerated, not when this method is called.
            return _dictionary.Select(kv => new Tuple<T1, T2>(kv.Key, kv.Value));
        }
    }
}
