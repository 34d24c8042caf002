/*
 * Read-only collection that adds positional access by integer index and is covariant in T.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared {
	public interface IIndexableReadOnlyCollection<out T> : IReadOnlyCollection<T> {
		T this[int i] { get; }
	}
}
