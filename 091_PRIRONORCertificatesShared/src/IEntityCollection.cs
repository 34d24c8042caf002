/*
 * Keyed enumerable entity collection with count, key test, Try lookup, indexer access and key
 * enumeration.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared {
	public interface IEntityCollection<TKey, TEntity> : IEnumerable<TEntity> {
		int Count { get; }

		bool ContainsKey(TKey key);
		bool TryGetValue(TKey key, out TEntity value);
		TEntity this[TKey key] { get; }

		IEnumerable<TKey> Keys { get; }
	}
}
