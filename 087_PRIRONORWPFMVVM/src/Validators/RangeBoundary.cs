namespace PRIRONOR.WPF.MVVM.Validators
{
    using System;

    /// <summary>
    /// Boundary info of range
    /// </summary>
    /// <typeparam name="T">Value type. Must be <see cref="IComparable{T}"/></typeparam>
    public struct RangeBoundary<T> : IEquatable<RangeBoundary<T>> where T : IComparable<T>
    {
        /// <summary>
        /// Never null when built through the constructor.
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Boundary type
        /// </summary>
        public BoundaryType BoundaryType { get; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="value">Boundary value</param>
        /// <param name="boundaryType">Boundary type</param>
        public RangeBoundary(T value, BoundaryType boundaryType)
        {
            // For a non-nullable value type T this comparison is always false, so only null
            // references throw.
            if(value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            Value = value;
            BoundaryType = boundaryType;
        }

        #region Equatable

        public override bool Equals(object obj)
        {
            if(obj is RangeBoundary<T> boundary)
            {
                return Equals(boundary);
            }

            return false;
        }

        /// <summary>
        /// Combines the same fields Equals compares, so equal boundaries always hash equally.
        /// </summary>
        public override int GetHashCode() => ((17 * 23 + Value.GetHashCode()) * 23 + BoundaryType.GetHashCode());

        public static bool operator ==(RangeBoundary<T> left, RangeBoundary<T> right) =>
            left.Equals(right);

        public static bool operator !=(RangeBoundary<T> left, RangeBoundary<T> right) =>
            !(left == right);

        #endregion

        #region IEquatable

        /// <summary>
        /// Equality uses Equals on the values, not CompareTo, so values that compare as 0 but are
        /// not Equals give different boundaries.
        /// </summary>
        public bool Equals(RangeBoundary<T> other) =>
            other.Value.Equals(Value) && other.BoundaryType == BoundaryType;

        #endregion
    }

    /// <summary>
    /// Range boundary types
    /// </summary>
    public enum BoundaryType
    {
        /// <summary>
        /// Boundary is excluded from range and value matching is false
        /// </summary>
        Opened,

        /// <summary>
        /// The name most callers use for Opened
        /// </summary>
        Open = Opened,

        /// <summary>
        /// Boundary is included in range and value matching is true
        /// </summary>
        Closed
    }
}
