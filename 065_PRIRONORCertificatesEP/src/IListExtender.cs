/*
 * Appends each element of a sequence to a list in enumeration order and returns that same list so
 * calls can be chained.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP
{
    public static class IListExtender
    {
        public static IList<T> Add<T>(this IList<T> list, IEnumerable<T> range)
        {
            // Both arguments are checked before anything is added, so a null argument leaves the
            // list untouched.
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }

            foreach (T item in range)
            {
                list.Add(item);
            }

            return list;
        }
    }
}
