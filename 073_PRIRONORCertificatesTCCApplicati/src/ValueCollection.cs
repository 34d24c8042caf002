using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PRIRONOR.Certificates.TCC.Application
{
    /// <summary>
    /// A read-only list that compares by its items, in order (a collection held as a value).
    /// </summary>
    public sealed class ValueCollection<T> : ReadOnlyCollection<T>
    {
        public ValueCollection(IList<T> items)
            : base(items)
        {
        }

        public override bool Equals(object obj) =>
            obj is ValueCollection<T> other && this.SequenceEqual(other);

        public override int GetHashCode() =>
            this.Aggregate(17, (hash, item) => hash * 31 + (item?.GetHashCode() ?? 0));
    }
}
