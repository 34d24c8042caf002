/*
 * Read-only view over a caller's list. Count, positional access and enumeration all go straight to
 * the list without copying, so later changes to the list show through the view.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class IndexableReadOnlyCollection<T> : IIndexableReadOnlyCollection<T>
    {
        public IndexableReadOnlyCollection([NotNull] IList<T> sourceList)
        {
            _sourceList = sourceList ?? throw new ArgumentNullException(nameof(sourceList));
        }


        public IEnumerator<T> GetEnumerator()
        {
            return _sourceList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _sourceList.GetEnumerator();
        }

        public int Count => _sourceList.Count;


        public T this[int i] => _sourceList[i];
        private readonly IList<T> _sourceList;
    }
}
