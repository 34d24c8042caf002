/*
 * Pairs a weight set with a flag saying whether it was used, as an immutable value whose equality
 * checks both the flag and the weight set, using a number-based comparer rather than object
 * reference.
 */
using System;

using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public readonly struct WeightSetUsage : IEquatable<WeightSetUsage>
    {
        #region Init
        public WeightSetUsage(WeightSet weightSet, bool used)
        {
            // Rejects a null weight set here; both properties are get-only, so the pair cannot
            // change afterwards.
            this.WeightSet = weightSet ?? throw new ArgumentNullException(nameof(weightSet));
            this.Used = used;
        }
        #endregion

        #region Methods
        public WeightSet WeightSet { get; }
        public bool Used { get; }

        public bool Equals(WeightSetUsage other)
            => WeightSetNumberEqualityComparer.Instance.Equals(this.WeightSet, other.WeightSet) && this.Used == other.Used;

        public override bool Equals(object obj)
        {
            if (obj is WeightSetUsage other)
            {
                return this.Equals(other);
            }
            return false;
        }

        public static bool operator ==(WeightSetUsage item1, WeightSetUsage item2) => item1.Equals(item2);
        public static bool operator !=(WeightSetUsage item1, WeightSetUsage item2) => !item1.Equals(item2);

        /// <summary>
        /// Hashes the weight set's number rather than the object itself, together with the flag.
        /// </summary>
        public override int GetHashCode()
            => HashCodeHelper.GetHashCode(this.WeightSet.WeightSetNumber, this.Used);
        #endregion
    }
}
