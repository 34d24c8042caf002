/*
 * Event argument types for collection writes: one describes setting a single element at an index,
 * and the other carries a whole new set of values. FixedCollection raises both.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared
{
    public class CollectionValueSetEventArgs<T> : EventArgs
    {
        /// <summary>
        /// This is settable so a ValueChanging handler can replace the value.
        /// FixedCollection.SetValue stores e.NewValue after that event, not its original argument.
        /// </summary>
        public T NewValue { get; set; }

        /// <summary>
        /// Gets enumeration of the collection values with the new value applied.
        /// </summary>
        public IEnumerable<T> NewValues { get; }

        public int Index { get; }

        public T OldValue { get; }

        public CollectionValueSetEventArgs(int index, T oldValue, T newValue , IEnumerable<T> newValues)
        {
            Index = index;
            OldValue = oldValue;
            NewValue = newValue;
            NewValues = newValues;
        }
    }

    public class CollectionValueSetManyEventArgs<T> : EventArgs
    {
        public IEnumerable<T> Values { get; set; }

        public CollectionValueSetManyEventArgs(IEnumerable<T> values)
        {
            Values = values;
        }
    }
}
