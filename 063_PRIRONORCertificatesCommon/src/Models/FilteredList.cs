using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// An implementaiton of IList that can perform filtering on items. I tried to keep all the methods that IList suppports in tact.
    /// </summary>
    [Serializable]
    public class FilteredList<T> : List<T>, IEnumerable<T>, IEnumerable where T : IFilterableItem
    {
        #region [ Fields ] ================================================================================

        /// <summary>
        /// Backing field for IgnoreFiltering; items read it back through the delegate set during
        /// enumeration.
        /// </summary>
        private bool _ignoreFiltering;

        #endregion [ Fields ] ===============================================================================

        #region [ Constructors ] ============================================================================

        /// <summary>
        /// A null filter function makes the list yield every item.
        /// </summary>
        public FilteredList(Func<T, bool> filterFunction)
        {
            FilterFunction = filterFunction;
        }

        public FilteredList()
        {
        }

        public FilteredList(IEnumerable<T> enumerable, Func<T, bool> filterFunction)
            : base(enumerable)
        {
            FilterFunction = filterFunction;
        }

        public FilteredList(int capacity, Func<T, bool> filterFunction)
            : base(capacity)
        {
            FilterFunction = filterFunction;
        }

        #endregion [ Constructors ] =========================================================================

        #region [ Properties ] ============================================================================

        internal Func<T, bool> FilterFunction { get; set; }

        /// <summary>
        /// Used to turn off the use of the set filter function. If this value is set to 'true' the next call to GetEnumerator will
        /// reset the value back to false before iterating.
        /// </summary>
        [XmlIgnore()]
        public bool IgnoreFiltering
        {
            get { return _ignoreFiltering; }
            set { _ignoreFiltering = value; }
        }

        #endregion [ Properties ] ===========================================================================

        #region [ Methods ] =================================================================================

        /// <summary>
        /// Hides List&lt;T&gt;.GetEnumerator, so foreach on a FilteredList variable filters, while
        /// code that treats it as List&lt;T&gt; enumerates everything. It also clears
        /// IgnoreFiltering each time it is called.
        /// </summary>
        public new IEnumerator<T> GetEnumerator()
        {
            IgnoreFiltering = false;
            return GetEnumerator(false);
        }

        public IEnumerable<T> GetNotFilteredItems()
        {
            // Remembers whether the flag was off, so it is only cleared again afterward if this
            // call was the one that turned it on.
            bool reset = !IgnoreFiltering;
            IgnoreFiltering = true;

            IEnumerator<T> ie = GetEnumerator(true);

            while (ie.MoveNext())
                yield return ie.Current;

            // Runs only if the caller enumerates to the end; a partial enumeration leaves
            // IgnoreFiltering set to true.
            if (reset)
                IgnoreFiltering = false;
        }

        /// <summary>
        /// Gets the default enumeration of the list. If the 'ignoreFilter' parameter is true it will not use the filter function.
        /// </summary>
        private IEnumerator<T> GetEnumerator(bool ignoreFilter)
        {
            using (var ie = base.GetEnumerator())
            {
                while (ie.MoveNext())
                {
                    //pass this so that we can preserve the its ignoreFiltering propery
                    T item = ie.Current;
                    // Every item enumerated gets a delegate tied to this list, so the item sees
                    // the list's current flag and not the value it had at this moment.
                    item.IgnoreFiltering = () => IgnoreFiltering;

                    // Items the filter rejects are skipped but still receive the delegate above.
                    if (ignoreFilter || FilterFunction == null || FilterFunction.Invoke(ie.Current))
                        yield return ie.Current;
                }
            }
        }

        #endregion [ Methods ] ==============================================================================
    }
}
