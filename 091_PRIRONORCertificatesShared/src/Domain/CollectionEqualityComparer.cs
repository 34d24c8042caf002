using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Domain
{
    /// <summary>
    /// Compares sequences element by element; strings and other values use default equality.
    /// </summary>
    public class CollectionEqualityComparer : IEqualityComparer<object>
    {
        private static CollectionEqualityComparer _instance = new CollectionEqualityComparer();

        public static CollectionEqualityComparer Instance => _instance;

        public new bool Equals(object x, object y)
        {
            // Strings are excluded from the sequence comparison. Value-type sequences such as int
            // arrays are not IEnumerable<object>, so they fall back to reference equality.
            if (!(x is string) && x is IEnumerable<object> xEnumerator && y is IEnumerable<object> yEnumerator)
            {
                return xEnumerator.SequenceEqual(yEnumerator);
            }

            return EqualityComparer<object>.Default.Equals(x, y);
            
        }

        /// <summary>
        /// The hash is not based on the elements, so two equal sequences can hash differently.
        /// </summary>
        public int GetHashCode(object obj)
        {
            if (obj == null)
            {
                return 0;
            }
            return obj.GetHashCode();
        }
    }
}
