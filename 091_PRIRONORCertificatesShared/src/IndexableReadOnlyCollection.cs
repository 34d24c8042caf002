using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared
{
    /// <summary>
    /// Wrapper to provide read-only access but with modifiability from inside.
    /// Reference to the underlying list is known, but changes will not be returned.
    /// </summary>
    /// <typeparam name="T">Type of object stored.</typeparam>
    public class IndexableReadOnlyCollection<T> : IIndexableReadOnlyCollection<T>
    {
        /// <summary>
        /// The list is wrapped without copying, so the owner's later changes are visible through
        /// this view.
        /// </summary>
        private readonly IList<T> _sourceList;

        /// <summary>
        /// Creates new wrapper over given data.
        /// </summary>
        /// <param name="sourceList">List to wrap.</param>
        public IndexableReadOnlyCollection(IList<T> sourceList)
        {
            _sourceList = sourceList ?? throw new ArgumentNullException(nameof(sourceList));
        }

        public IEnumerator<T> GetEnumerator() => _sourceList.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _sourceList.GetEnumerator();

        public int Count => _sourceList.Count;

        /// <summary>
        /// Out-of-range indexes fail with whatever the wrapped list throws.
        /// </summary>
        public T this[int i] => _sourceList[i];
    }
}
