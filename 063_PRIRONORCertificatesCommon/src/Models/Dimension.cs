/*
 * Represents a box size as height, width and length in doubles, created through factory methods
 * rather than public constructors. Explicit conversions map it to and from the service-side
 * Dimension, and null maps to null in both directions. The comparison operators test all three
 * axes together. Equals, GetHashCode and Clone treat the three values as the whole identity.
 * Update and RoundToRemoveFloatingPoint change the values in place.
 */
using System;
using System.Diagnostics;

using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
  [Serializable]
  [DebuggerDisplay("Height = {Height}, Width = {Width}, Length = {Length}")]
  public class Dimension : ICloneable, IEquatable<Dimension>
  {
    #region Operators

    public static explicit operator Dimension(ArmService.Dimension d)
    {
      return d != null ? CreateDimension(d.Heigth, d.Width, d.Length) : default(Dimension);
    }

    public static explicit operator ArmService.Dimension(Dimension d)
    {
      return d == null
               ? default(ArmService.Dimension)
               : new ArmService.Dimension { Heigth = d.Height, Width = d.Width, Length = d.Length };
    }

    /// <summary>
    /// Componentwise and strict on every axis, so sizes are only partly ordered: (2, 1, 1) against
    /// (1, 2, 1) is neither greater nor less.
    /// </summary>
    public static bool operator >(Dimension x, Dimension y)
    {
      return x.Height > y.Height && x.Width > y.Width && x.Length > y.Length;
    }

    /// <summary>
    /// Tolerant on each axis through GreaterThanOrAlmostEqual, so &gt;= and &lt;= can both hold for
    /// values that Equals, comparing exactly, treats as different.
    /// </summary>
    public static bool operator >=(Dimension x, Dimension y)
    {
      return x.Height.GreaterThanOrAlmostEqual(y.Height) && x.Width.GreaterThanOrAlmostEqual(y.Width)
             && x.Length.GreaterThanOrAlmostEqual(y.Length);
    }

    public static bool operator <(Dimension x, Dimension y)
    {
      return x.Height < y.Height && x.Width < y.Width && x.Length < y.Length;
    }

    public static bool operator <=(Dimension x, Dimension y)
    {
      return x.Height.LessThanOrAlmostEqual(y.Height) && x.Width.LessThanOrAlmostEqual(y.Width)
             && x.Length.LessThanOrAlmostEqual(y.Length);
    }

    #endregion

    /// <summary>
    /// Parameters run height, width, length, matching CreateDimension and Update.
    /// </summary>
    protected Dimension(double height, double width, double length)
    {
      this.Length = length;
      this.Width = width;
      this.Height = height;
    }

    private Dimension()
    {
    }

    public double Height { get; set; }

    public double Length { get; set; }

    public double Width { get; set; }

    public static Dimension CreateDimension(double height, double width, double length)
    {
      return new Dimension(height, width, length);
    }

    public static Dimension CreateEmptyDimension()
    {
      return new Dimension(0, 0, 0);
    }

    public object Clone()
    {
      return CreateDimension(this.Height, this.Width, this.Length);
    }

    /// <summary>
    /// Compares the boxed doubles exactly with no tolerance, so NaN equals NaN here.
    /// </summary>
    public bool Equals(Dimension other)
    {
      if (other == null)
      {
        return false;
      }

      return object.ReferenceEquals(this, other) || (object.Equals(other.Height, this.Height)
                                                      && object.Equals(other.Width, this.Width)
                                                      && object.Equals(other.Length, this.Length));
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      // Check if the parameter references this
      if (object.ReferenceEquals(this, obj))
      {
        return true;
      }

      // Compare two object levels depending on type
      if (obj.GetType() != typeof(Dimension))
      {
        return false;
      }

      return this.Equals((Dimension)obj);
    }

    /// <summary>
    /// Multiplies each axis hash by 397 and XORs the results, so equal dimensions always hash
    /// alike.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        return (this.Height.GetHashCode() * 397) ^ (this.Width.GetHashCode() * 397) ^ (this.Length.GetHashCode() * 397);
      }
    }

    public void Update(double height, double width, double length)
    {
      this.Length = length;
      this.Width = width;
      this.Height = height;
    }

    /// <summary>
    /// Rounds each axis to the decimal count that GetFullDecimalCount reports for it, then writes
    /// all three back together through Update.
    /// </summary>
    public void RoundToRemoveFloatingPoint()
    {
      this.Update(
        this.Height.RoundTo(this.Height.GetFullDecimalCount()), 
        this.Width.RoundTo(this.Width.GetFullDecimalCount()), 
        this.Length.RoundTo(this.Length.GetFullDecimalCount()));
    }
  }
}
