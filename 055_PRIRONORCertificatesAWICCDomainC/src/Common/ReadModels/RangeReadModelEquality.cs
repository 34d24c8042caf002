/*
 * Value equality for range snapshots on number, capacity, D and E; HighResolutionValue is ignored.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels
{
    public class RangeReadModelEquality : EqualityComparer<RangeReadModel>
    {
        /// <summary>
        /// Either argument being null gives false, including two nulls.
        /// </summary>
        public override bool Equals(RangeReadModel x, RangeReadModel y)
        {
            // null checks
            if (x is null || y is null) return false;

            // Other
            if (x.Number != y.Number)
                return false;

            if (x.Capacity != y.Capacity)
                return false;

            if (x.D != y.D)
                return false;

            // Lifted nullable comparison: two null E values are equal, but a null and a value are
            // not.
            if (x.E != y.E)
                return false;

            return true;
        }

        public override int GetHashCode(RangeReadModel obj)
        {
            if (obj is null) throw new ArgumentNullException(nameof(obj));

            unchecked
            {
                var hash = 1161180763;
                hash = hash * -1521134295 + obj.Number.GetHashCode();
                // Equal decimals such as 1.0 and 1.00 hash alike, which keeps the hashes
                // consistent with the comparisons above.
                hash = hash * -1521134295 + obj.Capacity.GetHashCode();
                hash = hash * -1521134295 + obj.D.GetHashCode();
                hash = hash * -1521134295 + obj.E.GetHashCode();
                return hash;
            }
        }
    }
}
