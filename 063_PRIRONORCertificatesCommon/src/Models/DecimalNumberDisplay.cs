/*
 * Holds an optional decimal with up to four format strings and the text each one produces, and
 * keeps those texts in step as the value or formats change. Setting Actual or Format refreshes
 * Display through UpdateDisplay and SetDisplay, while setting Format2, Format3 or Format4
 * refreshes only its own slot. The default format "F" is a placeholder that SetDisplay swaps for a
 * format computed from the value by GetFullFormatString. Implicit conversions let the type stand
 * in for double, decimal and NumberDisplay values. Equality and hashing use Actual, Format and
 * Display, and ordering uses the value alone.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
  [Serializable]
  [DebuggerDisplay("{DebuggerDisplay,nq}")]
  public class DecimalNumberDisplay : ICloneable, IComparable<DecimalNumberDisplay>, IEquatable<DecimalNumberDisplay>
  {
    /// <summary>
    /// SetDisplay treats this value as unset and replaces it with a format computed from the value.
    /// </summary>
    private const string DefaultFormat = "F";

    /// <summary>
    /// Starts at the default without going through the Format setter, so a parameterless instance
    /// has no Display until Actual or Format is assigned.
    /// </summary>
    private string _format = DefaultFormat;

    private decimal? _actual;
    /// <summary>
    /// Null while the slot is unused; SetDisplay leaves the matching Display untouched while its
    /// format is null.
    /// </summary>
    private string _format2;
    private string _format3;
    private string _format4;

    [XmlIgnore]
    [DebuggerDisplayExclude]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    public DecimalNumberDisplay()
    {
    }

    /// <summary>
    /// Order matters: setting Actual first fills Display using a computed format, then the Format
    /// setter overwrites it with the given format (or recomputes it for null or empty), so an
    /// explicit format wins.
    /// </summary>
    public DecimalNumberDisplay(decimal? actual, string format)
    {
      this.Actual = actual;
      this.Format = format;
    }

    /// <summary>
    /// A null source yields a null Actual and a null Display; a source whose Display is null leaves
    /// the Display just computed in place instead of clearing it.
    /// </summary>
    public DecimalNumberDisplay(NumberDisplay decimalNumberDisplay)
    {
      this.Actual = (decimal?)decimalNumberDisplay?.Actual;
      this.Format = decimalNumberDisplay?.Format;
      this.Display = decimalNumberDisplay?.Display ?? this.Display;
    }

    /// <summary>
    /// Non-null view of Actual that reads null as zero, so callers cannot tell an empty value from
    /// 0; writing through it always leaves Actual set.
    /// </summary>
    [XmlIgnore]
    public decimal ActualValue
    {
      get
      {
        if (!this.Actual.HasValue)
        {
          return decimal.Zero;
        }

        return this.Actual.Value;
      }
      set
      {
        this.Actual = value;
      }
    }

    /// <summary>
    /// Each assignment refreshes only the primary Display; Display2 to Display4 keep their text
    /// until their own format is set again.
    /// </summary>
    public decimal? Actual
    {
      get { return this._actual; }
      set
      {
        this._actual = value;
        this.UpdateDisplay();
      }
    }

    /// <summary>
    /// Recomputed whenever Actual or Format is set, so text written here lasts only until the next
    /// such assignment.
    /// </summary>
    public string Display { get; set; }

    [XmlAttribute]
    public string Format
    {
      get { return this._format; }
      set
      {
        // Null or empty falls back to the placeholder, which SetDisplay then replaces with a
        // computed format.
        this._format = string.IsNullOrEmpty(value) ? DefaultFormat : value;
        this.UpdateDisplay();
      }
    }

    [XmlAttribute]
    public string Format2
    {
      get
      {
        return this._format2;
      }

      set
      {
        // Empty becomes null so that SetDisplay skips this slot.
        this._format2 = string.IsNullOrEmpty(value) ? null : value;
        this.UpdateDisplay(2);
      }
    }

    public string Display2 { get; set; }

    [XmlAttribute]
    public string Format3
    {
      get
      {
        return this._format3;
      }

      set
      {
        this._format3 = string.IsNullOrEmpty(value) ? null : value;
        this.UpdateDisplay(3);
      }
    }

    public string Display3 { get; set; }

    [XmlAttribute]
    public string Format4
    {
      get
      {
        return this._format4;
      }

      set
      {
        this._format4 = string.IsNullOrEmpty(value) ? null : value;
        this.UpdateDisplay(4);
      }
    }

    public string Display4 { get; set; }

    /// <summary>
    /// Writes the text for one slot from the given value; occurrences outside 1 to 4 do nothing,
    /// and a null value yields null text.
    /// </summary>
    public void SetDisplay(decimal? value, int occurrence = 1)
    {
      switch (occurrence)
      {
        case 1:
          // The replacement format is computed from ActualValue, not from the value argument, and
          // assigning Format re-enters this method through UpdateDisplay before the assignment
          // below runs.
          if (string.IsNullOrEmpty(this.Format) || string.Equals(this.Format, DefaultFormat))
          {
            this.Format = this.ActualValue.GetFullFormatString();
          }

          // For example, Format "F2" with value 3.14159 gives "3.14", using the current culture's
          // decimal separator.
          this.Display = value?.ToString(this.Format);
          break;
        case 2:
          if (!string.IsNullOrEmpty(this.Format2))
          {
            this.Display2 = value?.ToString(this.Format2);
          }

          break;
        case 3:
          if (!string.IsNullOrEmpty(this.Format3))
          {
            this.Display3 = value?.ToString(this.Format3);
          }

          break;
        case 4:
          if (!string.IsNullOrEmpty(this.Format4))
          {
            this.Display4 = value?.ToString(this.Format4);
          }

          break;
      }
    }

    /// <summary>
    /// Always renders the stored Actual, so every setter funnels through SetDisplay with the
    /// current value.
    /// </summary>
    private void UpdateDisplay(int occurrence = 1)
    {
      this.SetDisplay(this.Actual, occurrence);
    }

    /// <summary>
    /// Copies Actual and Format only; the constructor recomputes Display, and Format2 to Format4
    /// with their texts start empty in the copy.
    /// </summary>
    public object Clone()
    {
      return new DecimalNumberDisplay(this.Actual, this.Format);
    }

    /// <summary>
    /// A null instance and a null Actual both convert to 0, whereas the double? conversion below
    /// keeps null.
    /// </summary>
    public static implicit operator double(DecimalNumberDisplay d)
    {
      return (double)(d?.ActualValue ?? decimal.Zero);
    }

    public static implicit operator double?(DecimalNumberDisplay d)
    {
      return (double?)d?.Actual;
    }

    public static implicit operator decimal(DecimalNumberDisplay d)
    {
      return d?.ActualValue ?? decimal.Zero;
    }

    public static implicit operator decimal?(DecimalNumberDisplay d)
    {
      return d?.Actual;
    }

    /// <summary>
    /// Uses the parameterless constructor, so Format starts as the placeholder and SetDisplay
    /// replaces it from the value; NaN, infinity or a magnitude beyond the decimal range makes the
    /// decimal cast throw OverflowException.
    /// </summary>
    public static implicit operator DecimalNumberDisplay(double d)
    {
      return new DecimalNumberDisplay() { Actual = (decimal)d };
    }

    /// <summary>
    /// Null converts to a null reference, not to an instance with an empty value.
    /// </summary>
    public static implicit operator DecimalNumberDisplay(double? d)
    {
      return d.HasValue ? new DecimalNumberDisplay((decimal?)d, d.Value.GetFullFormatString()) : null;
    }

    public static implicit operator DecimalNumberDisplay(decimal d)
    {
      return new DecimalNumberDisplay(d, d.GetFullFormatString());
    }

    public static implicit operator DecimalNumberDisplay(decimal? d)
    {
      return d.HasValue ? new DecimalNumberDisplay(d, d.Value.GetFullFormatString()) : null;
    }

    public static implicit operator DecimalNumberDisplay(NumberDisplay d)
    {
      return d != null ? new DecimalNumberDisplay((decimal?)d.Actual, d.Format) : null;
    }
 
    /// <summary>
    /// Exact type checks: a NumberDisplay goes to the NumberDisplay overload, and any other type,
    /// subclasses included, is unequal.
    /// </summary>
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
      if (obj.GetType() == typeof(NumberDisplay))
      {
        return Equals((NumberDisplay)obj);
      }

      if (obj.GetType() != typeof(DecimalNumberDisplay))
      {
        return false;
      }

      return Equals((DecimalNumberDisplay)obj);
    }

    /// <summary>
    /// Orders by ActualValue, so a null Actual ranks as zero: Actual null against Actual 0 returns
    /// 0.
    /// </summary>
    public int CompareTo(NumberDisplay obj)
    {
      return this.ActualValue.CompareTo(obj.ActualValue);
    }

    public int CompareTo(DecimalNumberDisplay obj)
    {
      return this.ActualValue.CompareTo(obj.ActualValue);
    }

    /// <summary>
    /// Converts the other side's Actual to decimal? and requires the value, the primary format and
    /// the primary Display to match; Format2 to Format4 are not compared.
    /// </summary>
    public bool Equals(NumberDisplay other)
    {
      if (other == null)
      {
        return false;
      }

      var otherActual = (decimal?)other.Actual;
      return Nullable.Equals(otherActual, this._actual)
             && object.Equals(other.Format, this._format)
             && object.Equals(other.Display, this.Display);
    }

    public bool Equals(DecimalNumberDisplay other)
    {
      if (other == null)
      {
        return false;
      }

      if (object.ReferenceEquals(this, other))
      {
        return true;
      }

      return other._actual.Equals(this._actual) && object.Equals(other._format, this._format) && object.Equals(other.Display, this.Display);
    }

    /// <summary>
    /// Mixes the same three members that Equals compares, multiplying by 397 and XOR-ing in each
    /// next hash, so equal instances hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hashCode = this._actual.GetHashCode();
        hashCode = (hashCode * 397) ^ (this._format != null ? this._format.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ (this.Display != null ? this.Display.GetHashCode() : 0);
        return hashCode;
      }
    }
  }
}
