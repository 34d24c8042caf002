/*
 * Bulk add for ObservableCollection that appends items one at a time. Either overload throws
 * ArgumentNullException for a null collection or item sequence.
 */
namespace NorreRo.PCC.ViewModels
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	public static class ObservableCollectionExtensions
	{
		public static void AddRange<TItem>(this ObservableCollection<TItem> collection, IEnumerable<TItem> items)
		{
			if (collection == null)
				throw new System.ArgumentNullException(nameof(collection));
			if (items == null)
				throw new System.ArgumentNullException(nameof(items));

			// Each Add raises its own change notification, so observers see one event per item.
			foreach (var item in items)
				collection.Add(item);
		}

		/// <summary>
		/// The items given one by one, added in their order.
		/// </summary>
		public static void AddRange<TItem>(this ObservableCollection<TItem> collection, params TItem[] items)
		{
			// The cast selects the IEnumerable overload instead of recursing into this one.
			AddRange(collection, (IEnumerable<TItem>)items);
		}
	}
}
