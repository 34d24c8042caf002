/*
 * Supplies sequence helpers that reject a null source: copying into a read-only collection,
 * reusing a source that already is one, and running an action per item.
 */
namespace NorreRo.Common.Domain.Extensions
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Titrators.Extensions;

    public static class IEnumerableExtensions
    {
        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> self)
        {
            self.ThrowIfNull(nameof(self));

            // ToList takes a snapshot, so later changes to the source do not show in the returned
            // collection.
            return new ReadOnlyCollection<T>(self.ToList());
        }

        public static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this IEnumerable<T> self)
        {
            self.ThrowIfNull(nameof(self));

            // A source that already implements IReadOnlyCollection comes back as is, with no copy;
            // any other source is copied.
            return self as IReadOnlyCollection<T> ??
                ToReadOnlyCollection(self);
        }

        public static void ForEach<T>(this IEnumerable<T> self, System.Action<T> action)
        {
            self.ThrowIfNull(nameof(self));

            // action is not checked for null, and on an empty sequence it is never called.
            foreach (var item in self) action(item);
        }

    }
}
