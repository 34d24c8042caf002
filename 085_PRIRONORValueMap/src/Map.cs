/*
 * Keeps two dictionaries in step, one from T1 to T2 and one back, so that values on both sides act
 * as unique keys. Add and the constructor write to both dictionaries, and each removal deletes the
 * pair from both. Forward and Reverse expose the two dictionaries through Indexer wrappers.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.ValueMap
{
    public class Map<T1, T2> : IMap<T1, T2>
    {
        /// <summary>
        /// Chains to the main constructor with null, which gives an empty map.
        /// </summary>
        public Map() : this(null)
        { }
        
        private readonly Dictionary<T1, T2> _forward = new Dictionary<T1, T2>();
        private readonly Dictionary<T2, T1> _reverse = new Dictionary<T2, T1>();

        public Map(IDictionary<T1, T2> init)
        {
            if (init != null)
            {
                foreach (var kv in init)
                {
                    _forward.Add(kv.Key, kv.Value);
                    // A repeated value throws here. With init {A:1, B:1}, forward accepts B but
                    // reverse already holds 1, so the constructor fails.
                    _reverse.Add(kv.Value, kv.Key);
                }
            }

            Forward = new Indexer<T1, T2>(_forward);
            Reverse = new Indexer<T2, T1>(_reverse);
        }

        public void Add(T1 t1, T2 t2)
        {
            _forward.Add(t1, t2);
            _reverse.Add(t2, t1);
        }

        public void RemoveForward(T1 index)
        {
            // The partner key is read first so that the matching reverse entry can be removed; a
            // missing key throws ArgumentOutOfRangeException before anything changes.
            if (!_forward.TryGetValue(index, out var r))
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"{index} was not found in map.");
            }

            _forward.Remove(index);
            _reverse.Remove(r);
        }
        
        public void RemoveReverse(T2 index)
        {
            // This mirrors RemoveForward: the forward key is found through the reverse entry, and
            // a missing index throws before either dictionary is touched.
            if (!_reverse.TryGetValue(index, out var r))
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"{index} was not found in map.");
            }

            _forward.Remove(r);
            _reverse.Remove(index);
        }

        public IMapIndexer<T1, T2> Forward { get; }
        public IMapIndexer<T2, T1> Reverse { get; }
    }
}
