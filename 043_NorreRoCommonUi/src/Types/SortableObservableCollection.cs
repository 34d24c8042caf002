/*
 * Extends ObservableCollection with in-place sorting. The order is computed with LINQ, then
 * applied as a series of Move calls, so the same instance is reordered item by item.
 */
namespace NorreRo.CommonUi.Types
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;

    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public SortableObservableCollection(Collection<T> list) : base(list)
        {
        }

        public SortableObservableCollection(IEnumerable<T> collection) : base(collection)
        {}

        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            // Direction values other than these two match neither case and leave the order
            // untouched.
            switch (direction)
            {
                case ListSortDirection.Ascending:
                    ApplySort(Items.OrderBy(keySelector));
                    break;

                case ListSortDirection.Descending:
                    ApplySort(Items.OrderByDescending(keySelector));
                    break;
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            ApplySort(Items.OrderBy(keySelector, comparer));
        }

        /// <summary>
        /// Example: [c,a,b] ascending sorts to [a,b,c]. a moves 1→0, giving [a,c,b]; b moves 2→1,
        /// giving [a,b,c]; c stays at 2. Placing targets in ascending order never disturbs items
        /// already placed.
        /// </summary>
        private void ApplySort(IEnumerable<T> sortedItems)
        {
            // Materialized first because the OrderBy query reads Items lazily, and Move changes
            // Items during the loop.
            var sortedItemsList = sortedItems.ToList();

            foreach (var item in sortedItemsList)
            {
                Move(IndexOf(item), sortedItemsList.IndexOf(item));
            }
        }
    }
}
