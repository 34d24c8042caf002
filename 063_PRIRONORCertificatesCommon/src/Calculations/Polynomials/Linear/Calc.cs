/*
 * Does exact rational geometry for straight line segments. A segment is turned into a line ax + by
 * = c with whole-number coefficients, and two such lines are intersected by Cramer's rule. The
 * intersection is then checked against both segments' coordinate ranges to decide whether the
 * segments cross. GCF and LCM over BigInteger are used to clear the denominators.
 */
using System;
using System.Diagnostics;
using System.Numerics;
using System.Runtime.CompilerServices;
using Rationals;

namespace PRIRONOR.Certificates.Common.Calculations.Polynomials.Linear
{
  public static class Calc
  {
    /// <summary>
    ///   This function calcuates Greatest Common Factor (GCF) of 2 integers. <see cref="https://en.wikipedia.org/wiki/Greatest_common_divisor"/>
    /// </summary>
    /// <param name="a">First number, must not be zero</param>
    /// <param name="b">Second number, must not be zero</param>
    /// <returns>The largest positive integer which divides both numbers</returns>
    public static BigInteger GCF(BigInteger a, BigInteger b)
    {
      if (a == BigInteger.Zero || b == BigInteger.Zero)
      {
        throw new InvalidOperationException("Greatest Commnon Factor can be calculated only for non-zero values");
      }

      // This is Euclid's loop: the remainder replaces b until it reaches zero, and Abs makes the
      // result positive. For example, GCF(-12, 18) goes through remainders -12 and 6 and returns
      // 6.
      while (b != 0)
      {
        var t = a % b;
        a = b;
        b = t;
      }

      return BigInteger.Abs(a);
    }

    /// <summary>
    ///   This function calcuates Least Common Multiple (LCM) of 2 integers. <see cref="https://en.wikipedia.org/wiki/Least_common_multiple"/>
    /// </summary>
    /// <param name="a">First number, must not be zero</param>
    /// <param name="b">Second number, must not be zero</param>
    /// <returns>The smallest positive integer divisible by both numbers</returns>
    public static BigInteger LCM(BigInteger a, BigInteger b)
    {
      // Computes |a·b| / GCF, so LCM(4, 6) is 24 / 2 = 12. A zero argument throws inside GCF.
      return BigInteger.Abs(a * b) / GCF(a, b);
    }

    public static Rational GetSlope(this LineSegment segment)
    {
      var deltaX = segment.end.x - segment.start.x;
      if (deltaX.IsZero)
      {
        // A vertical segment has no slope. NaN tells CreateStandardLinearForm to build the line x
        // = start.x.
        return Rational.NaN; //N/A
      }

      return (segment.end.y - segment.start.y) / deltaX;
    }

    public static LinearEquationStandardForm CreateStandardLinearForm(Point point, Rational slope)
    {
      Rational a, b, c;
      // A vertical line becomes 1·x + 0·y = x0.
      if (slope.IsNaN)
      {
        a = 1;
        b = 0;
        c = point.x;
      }
      else
      {
        // Rearranged from y = m·x + (y0 − m·x0) into −m·x + y = y0 − m·x0.
        a = -slope;
        b = 1;
        c = -slope * point.x + point.y;
      }

      // Signs are flipped so that a is never negative.
      if (a < 0)
      {
        a *= -1;
        b *= -1;
        c *= -1;
      }

      // Scaling by the LCM of the denominators of a and c makes them whole numbers; b is already 0
      // or ±1. For example, slope 1/2 through (1, 1) gives −1/2, 1, 1/2, which is flipped to 1/2,
      // −1, −1/2 and then multiplied by 2 to give x − 2y = −1.
      var multiplier = LCM(a.CanonicalForm.Denominator, c.CanonicalForm.Denominator);
      a *= multiplier;
      b *= multiplier;
      c *= multiplier;

      return new LinearEquationStandardForm(a.CanonicalForm, b.CanonicalForm, c.CanonicalForm);
    }

    public static LinearEquationStandardForm ToStandardLinearForm(this LineSegment segment)
    {
      return CreateStandardLinearForm(segment.start, segment.GetSlope());
    }

    public static bool TryGetCrossPoint(
      LinearEquationStandardForm l1,
      LinearEquationStandardForm l2,
      out Point? crossPoint)
    {
      // n is the determinant of the two lines' coefficients. Zero covers both parallel and
      // coincident lines, and both give no cross point.
      var n = l1.a * l2.b - l2.a * l1.b;
      if (n.IsZero)
      {
        // Lines are parallel there is no cross point
        crossPoint = null;
        return false;
      }

      // Cramer's rule for a1·x + b1·y = c1 and a2·x + b2·y = c2.
      var x = (l2.b * l1.c - l1.b * l2.c) / n;
      var y = (l1.a * l2.c - l2.a * l1.c) / n;

      crossPoint = new Point(x, y);
      return true;
    }

    /// <summary>
    /// Only coordinate ranges are compared, so the point is expected to lie on the segment's line
    /// already. When start is left of end, x alone decides. Otherwise y bounds are also checked,
    /// which handles vertical segments whose x bounds are equal.
    /// </summary>
    internal static bool IsPointOnSegment(Point point, LineSegment segment)
    {
      if (segment.start.x < segment.end.x)
      {
        return segment.start.x <= point.x
               && point.x <= segment.end.x;
      }

      if (segment.start.x >= point.x
          && point.x >= segment.end.x
          && segment.start.y < segment.end.y)
      {
        return segment.start.y <= point.y
               && point.y <= segment.end.y;
      }

      return segment.start.x >= point.x
             && point.x >= segment.end.x
             && segment.start.y >= point.y
             && point.y >= segment.end.y;
    }

    internal static bool ContainsPoint(this LineSegment segment, Point point)
    {
      return IsPointOnSegment(point, segment);
    }

    internal static bool IsOnSegment(this Point point, LineSegment segment)
    {
      return IsPointOnSegment(point, segment);
    }

    public static bool SegmentsCrossing(LineSegment s1, LineSegment s2)
    {
      var l1 = ToStandardLinearForm(s1);
      var l2 = ToStandardLinearForm(s2);
      if (TryGetCrossPoint(l1, l2, out var crossPoint))
      {
        return crossPoint.HasValue
               && crossPoint.Value.IsOnSegment(s1)
               && crossPoint.Value.IsOnSegment(s2);
      }

      // This means lines are frankly speaking parallel
      return false;
    }

    public static bool CrossesWith(this LineSegment s1, LineSegment s2)
    {
      return SegmentsCrossing(s1, s2);
    }
  }

  [DebuggerDisplay("{a}x  + {b}y = {c}")]
  public struct LinearEquationStandardForm
  {
    /// <summary>
    /// Coefficients of a·x + b·y = c, stored in canonical form by CreateStandardLinearForm.
    /// </summary>
    public Rational a;
    public Rational b;
    public Rational c;

    public LinearEquationStandardForm(Rational a, Rational b, Rational c)
    {
      this.a = a;
      this.b = b;
      this.c = c;
    }
  }
  public struct Point
  {
    public Rational x;
    public Rational y;

    public Point(Rational x, Rational y)
    {
      this.x = x;
      this.y = y;
    }
  }
  public struct LineSegment
  {
    public Point start;
    public Point end;

    public LineSegment(Point start, Point end)
    {
      this.start = start;
      this.end = end;
    }
  }
}
