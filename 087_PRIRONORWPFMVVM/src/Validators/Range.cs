/*
 * Describes an interval of comparable values: the constructors check that both boundaries have
 * values and that bottom does not exceed top, IsInRange tests a value against each boundary by its
 * open or closed type, and equality and hashing combine the two boundaries.
 */
namespace PRIRONOR.WPF.MVVM.Validators
{
    using System;

    /// <summary>
    /// Contains boundaries of range
    /// </summary>
    /// <typeparam name="T">Type of range. Must be <see cref="IComparable{T}"/></typeparam>
    public struct Range<T> : IEquatable<Range<T>> where T : IComparable<T>
    {
        /// <summary>
        /// Top boundary of range
        /// </summary>
        public RangeBoundary<T> Top { get; }

        /// <summary>
        /// Bottom boundary of range
        /// </summary>
        public RangeBoundary<T> Bottom { get; }

        public Range(RangeBoundary<T> bottom, RangeBoundary<T> top)
        {
            if (bottom.Value == null || top.Value == null)
            {
                throw new ArgumentException("bottom and top values must be not null");
            }

            // Only a bottom above top is rejected, so equal values such as 5 to 5 form a one-point
            // range.
            if (bottom.Value.CompareTo(top.Value) > 0) // b > t
            {
                throw new ArgumentException("top boundary must be less than bottom");
            }

            Top = top;
            Bottom = bottom;
        }

        public Range(
            T bottomValue,
            BoundaryType bottomBoundaryType,
            T topValue,
            BoundaryType topBoundaryType) : this(
            new RangeBoundary<T>(bottomValue, bottomBoundaryType),
            new RangeBoundary<T>(topValue, topBoundaryType))
        {
        }

        /// <summary>
        /// Checks an input matching with current range
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>True if input is in range, otherwise false</returns>
        public bool IsInRange(T value)
        {
            var compareResultB = Bottom.Value.CompareTo(value);
            var compareResultT = Top.Value.CompareTo(value);

            // CompareTo is called on the boundary, so a negative result means the boundary lies
            // below the value; for bottom 0 Opened and top 10 Closed, 0 fails because its bottom
            // result is 0, while 10 passes because its top result is 0.
            return (Bottom.BoundaryType == BoundaryType.Opened && compareResultB <= -1 ||
                    Bottom.BoundaryType == BoundaryType.Closed && compareResultB <= 0) &&
                   (Top.BoundaryType == BoundaryType.Opened && compareResultT >= 1 ||
                    Top.BoundaryType == BoundaryType.Closed && compareResultT >= 0);
        }

        #region Equatable

        public override bool Equals(object obj)
        {
            if (obj is Range<T> range)
            {
                return Equals(range);
            }

            return false;
        }

        /// <summary>
        /// Mixes top and then bottom hashes with 17 and 23, matching Equals, which compares both
        /// boundaries.
        /// </summary>
        public override int GetHashCode() => ((17 * 23 + Top.GetHashCode()) * 23 + Bottom.GetHashCode());

        public static bool operator ==(Range<T> left, Range<T> right) =>
            left.Equals(right);

        public static bool operator !=(Range<T> left, Range<T> right) =>
            !(left == right);

        #endregion

        #region IEquatable

        /// <summary>
        /// Boundaries are equal when their values are Equals and their boundary types match.
        /// </summary>
        public bool Equals(Range<T> other) =>
            other.Top == Top && other.Bottom == Bottom;

        #endregion
    }
}
