/*
 * Compares values so that two non-string sequences of reference-type items are equal when their
 * items match in order, and everything else uses default equality. Equals and GetHashCode apply
 * the same sequence test, so sequences that compare equal also get equal hash codes. Callers share
 * one instance through Instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Domain
{
    public class CollectionEqualityComparer : IEqualityComparer<object>
    {
        private static CollectionEqualityComparer _instance = new CollectionEqualityComparer();

        public static CollectionEqualityComparer Instance => _instance;

        /// <summary>
        /// The new modifier hides the static object.Equals(object, object) that the class inherits,
        /// so this method is the one the interface uses.
        /// </summary>
        public new bool Equals(object x, object y)
        {
            // Only reference-type element sequences match, because IEnumerable<T> covariance does
            // not reach value types: a List<int> is not IEnumerable<object>, so it falls through
            // to reference equality.
            if (!(x is string) && x is IEnumerable<object> xEnumerator && y is IEnumerable<object> yEnumerator)
            {
                return xEnumerator.SequenceEqual(yEnumerator);
            }

            return EqualityComparer<object>.Default.Equals(x, y);
            
        }

        /// <summary>
        /// Sequences hash by their elements, so two equal sequences hash the same.
        /// </summary>
        public int GetHashCode(object obj)
        {
            if (obj == null)
            {
                return 0;
            }
            if (!(obj is string) && obj is IEnumerable<object> sequence)
            {
                unchecked
                {
                    // Seed 17 and multiplier 31. For items hashing 1 and 2 the result is
                    // (17*31+1)*31+2 = 16370. A null item adds 0, and an empty sequence hashes to
                    // 17.
                    int hash = 17;
                    foreach (var item in sequence)
                    {
                        hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
                    }
                    return hash;
                }
            }
            return obj.GetHashCode();
        }
    }
}
