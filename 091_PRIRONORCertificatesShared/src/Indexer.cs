using System;
using System.Globalization;

namespace PRIRONOR.Certificates.Shared
{
    public class Indexer : Indexer<object>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Indexer" /> class.
        /// For unknown actual type.
        /// </summary>
        public Indexer(object index, IIndexer subIndexer = null) : base(index, subIndexer)
        {
        }

        /// <summary>
        /// Builds a chain from the last index to the first, so the result holds indexes[0] and Sub
        /// leads to indexes[1] and on. An empty array returns null, and a null element throws.
        /// </summary>
        public static IIndexer Create(params object[] indexes)
        {
            IIndexer indexer = null;
            IIndexer subIndexer = null;
            var t = typeof(Indexer<>);

            for (var i = indexes.Length - 1; i >= 0; i--)
            {
                // Each level is built with the runtime type of its index. For example, Create(2,
                // "a") gives an Indexer<Int32> whose Sub is an Indexer<String>.
                indexer = (IIndexer) Activator.CreateInstance(t.MakeGenericType(indexes[i].GetType()), indexes[i], subIndexer);
                subIndexer = indexer;
            }

            return indexer;
        }
    }

    /// <summary>
    /// Class to work with indexed access within collections.
    /// </summary>
    /// <typeparam name="T">Type of index.</typeparam>
    public class Indexer<T> : IIndexer<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Indexer{T}" /> class.
        /// </summary>
        public Indexer(T index, IIndexer subIndexer = null)
        {
            Index = index;
            Sub = subIndexer;
        }

        T IIndexer<T>.Index => (T) Index;

        public object Index { get; }

        public bool IsSub => Sub != null;

        public IIndexer Sub { get; }

        /// <summary>
        /// A null indexer converts to 0. A non-numeric index makes Convert.ToInt32 throw.
        /// </summary>
        public static implicit operator int(Indexer<T> indexer) => indexer == null ? 0 : Convert.ToInt32(indexer.Index, CultureInfo.InvariantCulture);

        public static implicit operator string(Indexer<T> indexer) => indexer == null ? null : Convert.ToString(indexer.Index, CultureInfo.InvariantCulture);

        /// <summary>
        /// Uses the implicit string conversion, formatting the index with the invariant culture.
        /// </summary>
        public override string ToString() => this;

        public int ToInt32() => this;
    }
}
