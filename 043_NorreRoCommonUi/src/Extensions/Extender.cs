using System.Collections.Generic;
using System.Linq;

namespace NorreRo.CommonUi.Extensions
{
	public static class Extender
	{
		/// <summary>
		/// Безпечно отримати елемент з колекції за його індексом.
		/// </summary>
		/// <typeparam name="TElement">Тип елемента колекції</typeparam>
		/// <param name="itemsArray">Масив елементів</param>
		/// <param name="index">Індекс елемента</param>
		/// <returns>Is index correct? Return element value or default</returns>
		public static TElement SafeAt<TElement>(this TElement[] itemsArray, int index)
		{
			// Returns default for a null array or an index outside 0..Length-1, for example -1 or
			// Length, instead of throwing.
			if (itemsArray == null || index < 0 || index >= itemsArray.Length)
			{
				return default(TElement);
			}

			return itemsArray[index];
		}

		/// <summary>
		/// Безпечно отримати елемент з колекції за його індексом.
		/// </summary>
		/// <typeparam name="TElement">Тип елемента колекції</typeparam>
		/// <param name="itemsArray">Масив елементів</param>
		/// <param name="index">Індекс елемента</param>
		/// <returns>Is index correct? Return element value or default</returns>
		public static TElement SafeAt<TElement>(this IReadOnlyCollection<TElement> itemsArray, int index)
		{
			if (itemsArray == null || index < 0 || index >= itemsArray.Count)
			{
				return default(TElement);
			}

			// ElementAt is O(n) for collections without an indexer. The Count check covers the
			// range, so only a null or out-of-range index yields default.
			return itemsArray.ElementAt(index);
		}
	}
}
