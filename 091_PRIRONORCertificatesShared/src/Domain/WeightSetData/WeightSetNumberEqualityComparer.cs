/*
 * Treats two WeightSet instances as equal when their WeightSetNumber strings match ordinally. The
 * comparer holds no state, so one shared Instance is exposed.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public class WeightSetNumberEqualityComparer : IEqualityComparer<WeightSet>
    {
        public static readonly WeightSetNumberEqualityComparer Instance = new WeightSetNumberEqualityComparer();
        
        private WeightSetNumberEqualityComparer()
        {
        }

        public bool Equals(WeightSet x, WeightSet y)
        {
            return ReferenceEquals(x, y) || x != null && y != null && x.WeightSetNumber == y.WeightSetNumber;
        }

        public int GetHashCode(WeightSet obj)
        {
            // A null set hashes to 0, matching Equals, which treats two nulls as equal.
            return obj?.WeightSetNumber.GetHashCode() ?? 0;
        }
    }
}
