/*
 * Indexable read-only collection that also looks values up by key, through an indexer, Try or a
 * contains check.
 */
namespace PRIRONOR.Certificates.Shared {
	public interface IIndexableReadOnlyIndex<in TKey, TValue> : IIndexableReadOnlyCollection<TValue> {
		TValue this[TKey key] { get; }

		bool TryGetValue(TKey key, out TValue value);

		bool ContainsKey(TKey key);
	}
}
