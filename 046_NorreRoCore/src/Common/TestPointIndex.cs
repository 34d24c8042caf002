using System;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// Position of a test point (reading) on a screen, as TrackingNavigationBehavior tracks it;
    /// positions compare by their index, and the last test point of a list is marked.
    /// </summary>
    public sealed class TestPointIndex : IEquatable<TestPointIndex>, IComparable<TestPointIndex>
    {
        public TestPointIndex(int index, bool isLastReading = false)
        {
            Index = index;
            IsLastTestPoint = isLastReading;
        }

        public int Index { get; }

        public bool IsLastTestPoint { get; }

        public int CompareTo(TestPointIndex other) => other is null ? 1 : Index.CompareTo(other.Index);

        public bool Equals(TestPointIndex other) => !(other is null) && Index == other.Index;

        public override bool Equals(object obj) => Equals(obj as TestPointIndex);

        public override int GetHashCode() => Index;

        public static bool operator ==(TestPointIndex left, TestPointIndex right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(TestPointIndex left, TestPointIndex right) => !(left == right);

        /// <summary>A null position is below every other.</summary>
        public static bool operator >(TestPointIndex left, TestPointIndex right) => !(left is null) && left.CompareTo(right) > 0;

        public static bool operator <(TestPointIndex left, TestPointIndex right) => right > left;

        public override string ToString() => Index.ToString();
    }
}
