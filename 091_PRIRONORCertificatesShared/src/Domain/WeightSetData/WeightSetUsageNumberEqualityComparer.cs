/*
 * Treats two weight-set usages as equal when their weight-set numbers match, ignoring the used
 * flag. This lets set operations deduplicate usages of the same set.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public class WeightSetUsageNumberEqualityComparer : IEqualityComparer<WeightSetUsage>
    {
        public static readonly WeightSetUsageNumberEqualityComparer Instance = new WeightSetUsageNumberEqualityComparer(); 

        public bool Equals(WeightSetUsage x, WeightSetUsage y)
        {
            // String `==` is ordinal, which is consistent with `string.GetHashCode` below.
            return x.WeightSet.WeightSetNumber == y.WeightSet.WeightSetNumber;
        }

        public int GetHashCode(WeightSetUsage obj)
        {
            return obj.WeightSet.WeightSetNumber.GetHashCode();
        }
    }
}
