using System;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets
{
    /// <summary>
    /// Every property is settable and feeds GetHashCode, so changing one while the item is a hash
    /// set entry or dictionary key leaves it under a stale hash.
    /// </summary>
    public class WeightSetItemDto : IEquatable<WeightSetItemDto>
    {
        /// <summary>
        /// Gets the identity.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        public WeightId WeightId { get; set; }

        /// <summary>
        /// Gets the nominal value. This is the actual weight in this weight set.
        /// </summary>
        /// <value>
        /// The nominal.
        /// </value>
        public decimal NominalInGrams { get; set; }

        /// <summary>
        /// Gets the unit of measure (UOM) for the <see cref="NominalInGrams"/> Value.
        /// </summary>
        /// <value>
        /// The unit of measure (UOM) for the <see cref="NominalInGrams"/> Value.
        /// </value>
        public MassUnitOfMeasure NominalUnitOfMeasure { get; set; }

        /// <summary>
        /// Gets the conventional mass value (Scale).
        /// </summary>
        /// <value>
        /// The conventional mass value is like a calibration value for each weight.
        /// </value>
        public decimal? CmvInGrams { get; set; }

        /// <summary>
        /// Gets the uncertainty.
        /// </summary>
        /// <value>
        /// The uncertainty.
        /// </value>
        public decimal UncertaintyInGrams { get; set; }

        /// <summary>
        /// Gets the tolerance.
        /// </summary>
        /// <value>
        /// The tolerance. A value of 1.5 means 1.5 gram.
        /// </value>
        public decimal ToleranceInGrams { get; set; }

        /// <summary>
        /// Gets Whether the weight is a set of weights instead of just 1.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is weight basket; otherwise, <c>false</c>.
        /// </value>
        public bool IsWeightBasket { get; set; }

        public string Description { get; set; }

        public override int GetHashCode()
        {
            // Description is upper-cased to match the case-insensitive comparison in Equals, so
            // "Kg set" and "KG SET" hash alike; a null description stays null.
            return HashCodeHelper.GetHashCode(this.WeightId,
                this.NominalInGrams, this.NominalUnitOfMeasure, this.CmvInGrams, this.UncertaintyInGrams, this.ToleranceInGrams, this.IsWeightBasket, this.Description?.ToUpperInvariant());
        }

        public bool Equals(WeightSetItemDto other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Decimal comparison ignores trailing zeros, so 1.5 equals 1.50; two null CmvInGrams
            // values are equal, a null and a value are not.
            return this.WeightId.Equals(other.WeightId)
                    && this.NominalInGrams == other.NominalInGrams && this.NominalUnitOfMeasure == other.NominalUnitOfMeasure && this.CmvInGrams == other.CmvInGrams
                    && this.UncertaintyInGrams == other.UncertaintyInGrams
                    && this.ToleranceInGrams == other.ToleranceInGrams && this.IsWeightBasket == other.IsWeightBasket
                    && string.Equals(this.Description, other.Description, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Runtime types must match exactly here, though the typed overload does not check
            // them.
            return obj.GetType() == GetType() && Equals((WeightSetItemDto)obj);
        }

        public static bool operator ==(WeightSetItemDto left, WeightSetItemDto right)
        {
            // Two nulls are equal and one null is unequal before Equals is called.
            return object.Equals(left, right);
        }

        public static bool operator !=(WeightSetItemDto left, WeightSetItemDto right)
        {
            return !object.Equals(left, right);
        }
    }
}
