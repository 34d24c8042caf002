/*
 * Untyped index with an optional nested sub-index; the generic form retypes Index covariantly.
 */
namespace PRIRONOR.Certificates.Shared {
	public interface IIndexer {
		object Index { get; }
		bool IsSub { get; }
		IIndexer Sub { get; }
	}

	public interface IIndexer<out T> : IIndexer {
		new T Index { get; }
	}
}
