/*
 * Declares an enumerable collection that raises events before and after a change to one value, and
 * before and after a change to many values at once.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Types
{
    public interface IChangeableCollection<T> : IEnumerable<T>
    {
        event EventHandler<CollectionValueSetEventArgs<T>> ValueChanging;
        event EventHandler<CollectionValueSetEventArgs<T>> ValueChanged;
        event EventHandler<CollectionValueSetManyEventArgs<T>> ManySetting;
        event EventHandler<CollectionValueSetManyEventArgs<T>> ManySet;
    }
}
