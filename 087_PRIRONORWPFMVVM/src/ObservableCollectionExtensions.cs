using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.WPF.MVVM
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Appends the items in their order; each one raises the collection's change event as Add
        /// does.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));
            if (items == null) throw new ArgumentNullException(nameof(items));

            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
