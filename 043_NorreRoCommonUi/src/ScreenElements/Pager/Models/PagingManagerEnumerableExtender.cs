using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.CommonUi.ScreenElements.Pager.Models
{
    public static class PagingManagerEnumerableExtender
    {
        /// <summary>
        /// Returns the specified element range depending on the selected page and page size of the supplied pager.
        /// </summary>
        public static IEnumerable<T> Page<T>(this IEnumerable<T> collection, IPager pager)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));
            if (pager == null) throw new ArgumentNullException(nameof(pager));

            // FromRecord is one-based, so record 21 skips 20 items.
            var skip = pager.FromRecord - 1;

            // Take shortens the last page on its own when fewer items remain.
            return collection.Skip(skip).Take(pager.PageSize);
        }
    }
}
