/*
 * Chain of index values in which each node holds one index and an optional Sub node. Each index
 * can be read back as an int or a string through invariant-culture conversions.
 */
using JetBrains.Annotations;
using System;
using System.Globalization;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class Indexer : Indexer<object>
    {
        public Indexer(object index, IIndexer subIndexer = null) : base(index, subIndexer) { }

        /// <summary>
        /// Builds the chain from the last index backwards so that each node can point at the next
        /// one, and types each node as Indexer&lt;&gt; of that element's runtime type. Example:
        /// Create(2, "a") gives Indexer&lt;int&gt;(2) whose Sub is Indexer&lt;string&gt;("a"). An
        /// empty array returns null, and a null element throws on GetType.
        /// </summary>
        public static IIndexer Create(params object[] indexes)
        {
            IIndexer first = null;
            IIndexer last = null;
            var indexerType = typeof(Indexer<>);
            for (var i = indexes.Length - 1; i >= 0; i--)
            {
                first = (IIndexer)Activator.CreateInstance(indexerType.MakeGenericType(indexes[i].GetType()), indexes[i], last);
                last = first;
            }

            return first;
        }
    }

    public class Indexer<T> : IIndexer<T>
    {
        public Indexer(T index, IIndexer subIndexer = null)
        {
            Index = index;
            Sub = subIndexer;
        }
        T IIndexer<T>.Index => (T)Index;

        public object Index { get; }

        public bool IsSub => Sub != null;

        public IIndexer Sub { get; }


        public static implicit operator int([CanBeNull] Indexer<T> indexer)
        {
            // A null indexer converts to 0. A string index that is not numeric makes
            // Convert.ToInt32 throw.
            return indexer == null ? 0 : Convert.ToInt32(indexer.Index, CultureInfo.InvariantCulture);
        }

        public static implicit operator string([CanBeNull] Indexer<T> indexer)
        {
            return indexer == null ? null : Convert.ToString(indexer.Index, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            // Both helpers go through the implicit operators above.
            return this;
        }

        public int ToInt32()
        {
            return this;
        }
    }
}
