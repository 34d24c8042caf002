/*
 * Declares an enumerable, read-only keyed collection of entities with dictionary-style lookup by
 * key.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Types
{
    public interface IEntityCollection<TKey, TEntity> : IEnumerable<TEntity>
    {
        int Count { get; }
        bool ContainsKey(TKey key);
        bool TryGetValue(TKey key, out TEntity value);
        TEntity this[TKey key] { get; }
        IEnumerable<TKey> Keys { get; }
    }
}
