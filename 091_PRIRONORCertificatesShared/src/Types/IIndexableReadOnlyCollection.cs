/*
 * Declares read-only collections indexed by position, one of which can also be looked up by key.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Types
{
    public interface IIndexableReadOnlyCollection<out T> : IReadOnlyCollection<T>
    {
        T this[int i] { get; }
    }

    /// <summary>
    /// TValue stays invariant because TryGetValue hands it out through an out parameter.
    /// </summary>
    public interface IIndexableReadOnlyIndex<in TKey, TValue> : IIndexableReadOnlyCollection<TValue>
    {
        TValue this[TKey key] { get; }

        bool TryGetValue(TKey key, out TValue value);

        bool ContainsKey(TKey key);
    }
}
