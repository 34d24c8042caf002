using System.Collections.Generic;

namespace NorreRo.FLV.Services
{
    /// <summary>
    /// One error-of-indication test point as the point providers make it: the weight applied, its
    /// place in the sequence, and for an already taken point its indication, delta and lock.
    /// </summary>
    public struct PointDto
    {
        public PointDto(double weight, int position, double? indication, double? delta, bool locked)
        {
            Weight = weight;
            Position = position;
            Indication = indication;
            Delta = delta;
            Locked = locked;
        }

        public double Weight { get; set; }
        public int Position { get; set; }
        public double? Indication { get; set; }
        public double? Delta { get; set; }
        public bool Locked { get; set; }
    }

    /// <summary>
    /// The increasing-load point and, when the test goes back down, its decreasing-load point.
    /// </summary>
    public class PointDtoPair
    {
        public PointDtoPair(PointDto increasingPoint, PointDto? decreasingPoint)
        {
            IncreasingPoint = increasingPoint;
            DecreasingPoint = decreasingPoint;
        }

        public PointDto IncreasingPoint { get; }
        public PointDto? DecreasingPoint { get; }
    }

    /// <summary>
    /// Two pairs are the same test point when their increasing points apply the same weight.
    /// </summary>
    internal class PointDtoPairSamePair : IEqualityComparer<PointDtoPair>
    {
        public bool Equals(PointDtoPair x, PointDtoPair y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return x.IncreasingPoint.Weight.Equals(y.IncreasingPoint.Weight);
        }

        public int GetHashCode(PointDtoPair obj) => obj?.IncreasingPoint.Weight.GetHashCode() ?? 0;
    }
}
