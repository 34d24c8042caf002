/*
 * Enumerable collection raising paired before and after events, separately for a single value and
 * for setting many values at once.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared {
	public interface IChangeableCollection<T> : IEnumerable<T> {
		event EventHandler<CollectionValueSetEventArgs<T>> ValueChanging;
		event EventHandler<CollectionValueSetEventArgs<T>> ValueChanged;

		event EventHandler<CollectionValueSetManyEventArgs<T>> ManySetting;
		event EventHandler<CollectionValueSetManyEventArgs<T>> ManySet;
	}
}
