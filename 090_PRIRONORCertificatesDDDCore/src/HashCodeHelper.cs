/*
 * Combines the hash codes of an object's fields into one int. A sequence of values goes through
 * CombineHashCodes, which mixes element hashes on two alternating accumulators. A fixed set of two
 * to twelve fields is packed into a value tuple and uses the tuple's own GetHashCode. The two
 * routes combine by different rules, so the same values passed each way need not give the same
 * hash, and a type should use one route for all its instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.DDD.Core
{
    public static class HashCodeHelper
    {
        /// <summary>
        /// A null sequence throws. An empty sequence skips the loop and returns the value built
        /// from the two seeds alone.
        /// </summary>
        public static int CombineHashCodes(IEnumerable<int> hashCodes)
        {
            if (hashCodes == null)
            {
                throw new ArgumentNullException(nameof(hashCodes));
            }

            int hash1 = (5381 << 16) + 5381;
            int hash2 = hash1;
            // The index picks the accumulator: codes at even positions feed hash1 and codes at odd
            // positions feed hash2. For [x, y, z], x and z mix into hash1 and y into hash2, so the
            // position of each code matters and not just the set of codes.
            int index = 0;

            foreach (int hashCode in hashCodes)
            {
                if (index % 2 == 0)
                {
                    // (h << 5) + h multiplies by 33 and h >> 27 folds the top bits back in before
                    // the next code is XORed. These sums can exceed the int range and rely on
                    // unchecked wrapping.
                    hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ hashCode;
                }
                else
                {
                    hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ hashCode;
                }

                ++index;
            }

            // Merges both accumulators, weighting hash2 by the constant so the two halves are not
            // simply added.
            return hash1 + hash2 * 1566083941;
        }

        /// <summary>
        /// Only an argument whose static type is IEnumerable&lt;T&gt; binds here. A List&lt;T&gt;
        /// or an array binds to GetHashCode&lt;T&gt;(T) below as the exact match and hashes the
        /// collection object itself. A null sequence gives 0.
        /// </summary>
        public static int GetHashCode<T>(IEnumerable<T> fields)
        {
            return fields == null
                ? 0
                : CombineHashCodes(fields.Select(f => f.GetHashCode()));
        }

        /// <summary>
        /// Null gives 0 instead of throwing, the same as a null sequence in the overload above.
        /// </summary>
        public static int GetHashCode<T>(T field)
        {
            return field == null
                ? 0
                : field.GetHashCode();
        }

        /// <summary>
        /// From two fields on, the values are packed into a ValueTuple. Its GetHashCode combines
        /// the component hashes through the default equality comparer, so null components are
        /// accepted.
        /// </summary>
        public static int GetHashCode<T1, T2>(T1 field1, T2 field2)
        {
            return (field1, field2).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3>(
            T1 field1,
            T2 field2,
            T3 field3)
        {
            return (field1, field2, field3).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4)
        {
            return (field1, field2, field3, field4).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4, T5>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4,
            T5 field5)
        {
            return (field1, field2, field3, field4, field5).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4, T5, T6>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4,
            T5 field5,
            T6 field6)
        {
            return (field1, field2, field3, field4, field5, field6).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4, T5, T6, T7>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4,
            T5 field5,
            T6 field6,
            T7 field7)
        {
            return (field1, field2, field3, field4, field5, field6, field7).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4, T5, T6, T7, T8>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4,
            T5 field5,
            T6 field6,
            T7 field7,
            T8 field8)
        {
            return (field1, field2, field3, field4, field5, field6, field7, field8).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4, T5, T6, T7, T8, T9>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4,
            T5 field5,
            T6 field6,
            T7 field7,
            T8 field8,
            T9 field9)
        {
            return (field1, field2, field3, field4, field5, field6, field7, field8, field9).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4,
            T5 field5,
            T6 field6,
            T7 field7,
            T8 field8,
            T9 field9,
            T10 field10)
        {
            return (field1, field2, field3, field4, field5, field6, field7, field8, field9, field10).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4,
            T5 field5,
            T6 field6,
            T7 field7,
            T8 field8,
            T9 field9,
            T10 field10,
            T11 field11)
        {
            return (field1, field2, field3, field4, field5, field6, field7, field8, field9, field10, field11).GetHashCode();
        }

        public static int GetHashCode<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12>(
            T1 field1,
            T2 field2,
            T3 field3,
            T4 field4,
            T5 field5,
            T6 field6,
            T7 field7,
            T8 field8,
            T9 field9,
            T10 field10,
            T11 field11,
            T12 field12)
        {
            return (field1, field2, field3, field4, field5, field6, field7, field8, field9, field10, field11, field12).GetHashCode();
        }
    }
}
