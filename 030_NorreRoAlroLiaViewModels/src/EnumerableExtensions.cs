using System;
using System.Collections.Generic;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>The screens' ForEach over any sequence (readings collections, filtered readings).</summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
