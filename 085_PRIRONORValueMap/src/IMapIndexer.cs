/*
 * Declares a one-direction view of a map: an indexer with get and set, a Try lookup, a key check
 * and enumeration of all pairs.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.ValueMap
{
    public interface IMapIndexer<T1, T2>
    {
        T2 this[T1 index] { get; set; }

        bool TryGet(T1 index, out T2 value);

        bool HasIndex(T1 index);

        IEnumerable<Tuple<T1, T2>> GetAllMaps();
    }
}
