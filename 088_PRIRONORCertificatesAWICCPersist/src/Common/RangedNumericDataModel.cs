using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common
{
    /// <summary>
    /// Represents a number data model that includes properties for original and rounded numeric value, minimum, maximum, increment delta step, decrement delta step, range id.
    /// </summary>
    public sealed class RangedNumericDataModel : IComparable<RangedNumericDataModel>
    {
        /// <summary>
        /// Gets/sets the original numeric value.
        /// </summary>
        public decimal OriginalValue { get; set; }

        /// <summary>
        /// Gets/sets the rounded numeric value.
        /// </summary>
        public decimal RoundedValue { get; set; }

        /// <summary>
        /// Gets/sets the minimum range value.
        /// </summary>
        public decimal? Minimum { get; set; }

        /// <summary>
        /// Gets/sets the maximum range value.
        /// </summary>
        public decimal? Maximum { get; set; }

        /// <summary>
        /// Gets/sets the increment delta step value.
        /// </summary>
        public decimal? IncrementDeltaStep { get; set; }

        /// <summary>
        /// Gets/sets the decrement delta step value.
        /// </summary>
        public decimal? DecrementDeltaStep { get; set; }

        /// <summary>
        /// Gets/sets the range Id.
        /// </summary>
        public int? RangeId { get; set; }

        /// <summary>
        /// Whether the value or range is empty or not.
        /// </summary>
        public bool IsEmpty { get; set; }

        /// <summary>
        /// Value precision.
        /// </summary>
        public int Precision { get; set; }

        /// <summary>
        /// Formatting mask.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Formatted string of <see cref="RoundedValue"/> by <see cref="Format"/>.
        /// </summary>
        public string FormattedValue { get; set; }

        /// <summary>
        /// Orders instances by RoundedValue only, so two values that round alike compare equal even
        /// when OriginalValue, range or format differ.
        /// </summary>
        public int CompareTo(RangedNumericDataModel other)
        {
            // A null other sorts before any instance, as the IComparable contract expects, so
            // sorting a list with null entries does not throw.
            if (other == null)
                return 1;

            // Uses decimal comparison, so 1.0 and 1.00 compare equal despite different scale.
            return this.RoundedValue.CompareTo(other.RoundedValue);
        }
    }
}
