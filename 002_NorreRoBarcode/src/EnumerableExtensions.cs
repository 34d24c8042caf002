using System;
using System.Collections.Generic;

namespace NorreRo.Barcode
{
    /// <summary>
    /// The barcode screens run an action over each reader or equipment row of a list.
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }
    }
}
