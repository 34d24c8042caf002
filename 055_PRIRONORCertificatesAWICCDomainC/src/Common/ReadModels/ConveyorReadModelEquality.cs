/*
 * Value equality for conveyor snapshots that compares number, instrument type, sum-scale flag and
 * ranges in order. Ranges are delegated to RangeReadModelEquality for both equality and hashing,
 * and Length is ignored by both methods, so the two stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels
{
    public class ConveyorReadModelEquality : EqualityComparer<ConveyorReadModel>
    {
        /// <summary>
        /// A null on either side gives false, so two nulls are also unequal.
        /// </summary>
        public override bool Equals(ConveyorReadModel x, ConveyorReadModel y)
        {
            // null checks
            if (x is null || y is null) return false;

            // Other
            if (x.Number != y.Number)
                return false;

            if (x.InstrumentType != y.InstrumentType)
                return false;

            if (x.SumScale != y.SumScale)
                return false;

            // Ranges are skipped only when both are null; one null collection, or the same ranges
            // in a different order, counts as unequal.
            if (x.Ranges != null || y.Ranges != null)
            {
                if (x.Ranges is null || y.Ranges is null || !x.Ranges.SequenceEqual(y.Ranges, new RangeReadModelEquality()))
                    return false;
            }

            return true;
        }

        public override int GetHashCode(ConveyorReadModel obj)
        {
            if (obj is null) throw new ArgumentNullException(nameof(obj));

            unchecked
            {
                var hash = -1678840027;
                hash = hash * -1521134295 + obj.Number.GetHashCode();
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(obj.InstrumentType);
                hash = hash * -1521134295 + obj.SumScale.GetHashCode();

                var rangeComparer = new RangeReadModelEquality();
                // Each range hash is folded in sequence order, matching SequenceEqual, and a null
                // Ranges leaves the hash unchanged.
                hash = obj.Ranges is null
                    ? hash
                    : obj.Ranges.Aggregate(hash, (current, next) => current * -1521134295 + rangeComparer.GetHashCode(next));

                return hash;
            }
        }
    }
}
