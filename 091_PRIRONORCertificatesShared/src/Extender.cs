/*
 * String and collection helpers: a Replace that can ignore case, a params membership test, and a
 * Distinct driven by delegates through FuncEqualityComparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared
{
	public static class Extender
	{
		/// <summary>
		/// A null newValue turns the call into removal. A null source, or a null or empty oldValue,
		/// returns source unchanged.
		/// </summary>
		public static string Replace(this string source, string oldValue, string newValue, bool ignoreCase)
		{
			if (newValue == null)
			{
				newValue = string.Empty;
			}

			if (source == null || string.IsNullOrEmpty(oldValue))
			{
				return source;
			}

			if (!ignoreCase)
			{
				return source.Replace(oldValue, newValue);
			}

			var result = source;
			var index = result.IndexOf(oldValue, StringComparison.InvariantCultureIgnoreCase);
			while (index != -1)
			{
				result = result.Remove(index, oldValue.Length);
				result = result.Insert(index, newValue);
				// Searching again past the inserted text prevents matches inside the replacement;
				// replacing "a" with "aa" in "a" gives "aa" instead of looping.
				index += newValue.Length;
				index = result.IndexOf(oldValue, index, StringComparison.InvariantCultureIgnoreCase);
			}

			return result;
		}

		public static bool In<T>(this T element, params T[] range)
		{
			// An element matches an entry that is the same reference or that Equals it.
			return range.Any(x => ReferenceEquals(x, element) || x.Equals(element));
		}

		/// <summary>
		/// Дистинкт по кастомному способу сравнения элементов.
		/// </summary>
		/// <typeparam name="T">Тип структуры.</typeparam>
		/// <param name="collection">Коллекция.</param>
		/// <param name="equalFunc">Условие эквивалентности объектов.</param>
		/// <param name="hashCodeFunc">Функция вычисления hash code.</param>
		/// <returns>Коллекцию с проведённой дистинкт операцией.</returns>
		public static IEnumerable<T> Distinct<T>(this IEnumerable<T> collection, Func<T, T, bool> equalFunc, Func<T, int> hashCodeFunc)
		{
			if (collection == null)
			{
				throw new ArgumentNullException(nameof(collection));
			}

			return collection.Distinct(new FuncEqualityComparer<T>(equalFunc, hashCodeFunc));
		}
	}
}
