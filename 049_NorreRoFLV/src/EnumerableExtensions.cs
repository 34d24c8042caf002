using System;
using System.Collections.Generic;

namespace NorreRo.FLV
{
    /// <summary>
    /// The FLV screens run an action over each test or reading of a sequence.
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }
    }
}
