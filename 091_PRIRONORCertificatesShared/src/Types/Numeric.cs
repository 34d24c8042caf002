/*
 * Wraps a decimal measurement as an immutable pair: the value as given and a rounded value,
 * together with a digit count, a .NET format string and the text produced from them. Constructors
 * either take the rounded value and text as given or derive them. With a precision the format
 * becomes "F" plus that count; with only a format the value is printed under the current culture
 * and parsed back, so in those constructors RoundedValue matches the printed text. Conversions to
 * decimal yield RoundedValue, while equality and ordering also look at OriginalValue. Ordering is
 * shared with RangedNumeric, so the two types compare against each other.
 */
using System;
using System.Globalization;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.Shared.Types
{
  /// <summary>
  /// Equality covers OriginalValue, RoundedValue, Precision and Format (case-insensitively) but not
  /// FormattedValue, so two instances printed differently can still be equal.
  /// </summary>
  public readonly struct Numeric : IEquatable<Numeric>, IComparable<Numeric>, IComparable<RangedNumeric>
  {
    /// <summary>
    /// Keeps the five value fields, including FormattedValue as stored, and drops bounds, steps,
    /// IsEmpty and RangeId.
    /// </summary>
    public static Numeric Create(RangedNumeric numeric) => new(numeric.OriginalValue, numeric.RoundedValue, numeric.Precision, numeric.Format, numeric.FormattedValue);

    public static Numeric? Create(RangedNumeric? numeric)
      => numeric.HasValue ? Create(numeric.Value) : null;
    
    public static Numeric? Create(decimal? originalValue)
      => originalValue.HasValue ? Create(originalValue.Value) : null;

    /// <summary>
    /// Uses the value itself as the rounded value. The format becomes "F" plus the precision from
    /// GetLastSignificantFractionalDigitPosition, and the text is printed from that.
    /// </summary>
    public static Numeric Create(decimal originalValue)
      => new(originalValue, originalValue, originalValue.GetLastSignificantFractionalDigitPosition());

    public static Numeric Create(decimal originalValue, decimal roundedValue)
      => new(originalValue, roundedValue, roundedValue.GetLastSignificantFractionalDigitPosition());

    /// <summary>
    /// Takes the text as given, with no check against roundedValue; this is the only Numeric
    /// constructor that can leave FormattedValue null.
    /// </summary>
    public Numeric(decimal originalValue, decimal roundedValue, int precision, string format, string? formattedValue)
    {
      OriginalValue = originalValue;
      RoundedValue = roundedValue;
      Precision = precision;
      Format = format;
      FormattedValue = formattedValue;
    }

    public Numeric(decimal originalValue, decimal roundedValue, int precision, string format)
    {
      OriginalValue = originalValue;
      RoundedValue = roundedValue;
      Precision = precision;
      Format = format;
      FormattedValue = roundedValue.ToString(format, CultureInfo.CurrentCulture);
    }
    
    /// <summary>
    /// Example: precision 2 gives Format "F2", and a rounded value of 3.5 prints as "3.50" in a
    /// culture with a dot separator.
    /// </summary>
    public Numeric(decimal originalValue, decimal roundedValue, int precision)
    {
      OriginalValue = originalValue;
      this.RoundedValue = roundedValue;
      Precision = precision;
      Format = $"F{precision}";
      FormattedValue = roundedValue.ToString(Format, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Rounding happens through the text. With precision 2 and 1.237, Format is "F2" and the text
    /// is "1.24", and parsing it back gives RoundedValue 1.24. Both steps use CurrentCulture, so
    /// the separator written is the one read.
    /// </summary>
    public Numeric(decimal originalValue, int precision)
    {
      OriginalValue = originalValue;
      Precision = precision;
      Format = $"F{precision}";
      FormattedValue = originalValue.ToString(Format, CultureInfo.CurrentCulture);
      RoundedValue = decimal.Parse(FormattedValue, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// format must give text that decimal.Parse accepts under its default Number style (sign,
    /// decimal point, group separators); output such as a currency symbol throws FormatException.
    /// Precision is then read from the parsed value, not from the format.
    /// </summary>
    public Numeric(decimal originalValue, string format)
    {
      OriginalValue = originalValue;
      Format = format;
      FormattedValue = originalValue.ToString(Format, CultureInfo.CurrentCulture);
      RoundedValue = decimal.Parse(FormattedValue, CultureInfo.CurrentCulture);
      Precision = RoundedValue.GetLastSignificantFractionalDigitPosition();
    }

    public decimal OriginalValue { get; }
    public decimal RoundedValue { get; }
    public int Precision { get; }
    public string Format { get; }
    public string? FormattedValue { get; }

    public bool Equals(Numeric other) => OriginalValue == other.OriginalValue && RoundedValue == other.RoundedValue && Precision == other.Precision && string.Equals(Format, other.Format, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object? obj) => obj is Numeric numeric && Equals(numeric);

    public override int GetHashCode() => HashCodeHelper.GetHashCode(OriginalValue, RoundedValue, Precision, Format);

    /// <summary>
    /// Every decimal conversion exposes RoundedValue, never OriginalValue.
    /// </summary>
    public static implicit operator decimal?(Numeric numeric) => numeric.RoundedValue;
    public static implicit operator decimal(Numeric numeric) => numeric.RoundedValue;
    public static implicit operator decimal?(Numeric? numeric) => numeric is not null ? numeric.Value.RoundedValue : null;

    public static bool operator ==(Numeric left, Numeric right) => left.Equals(right);
    public static bool operator !=(Numeric left, Numeric right) => !left.Equals(right);

    public override string ToString() => FormattedValue!;
    public decimal? ToNullable() => RoundedValue;
    public decimal ToDecimal() => RoundedValue;

    /// <summary>
    /// Orders by OriginalValue, then by RoundedValue, ignoring Precision and Format, so a result of
    /// 0 does not mean Equals holds. Example: default(Numeric) has a null Format while Create(-5m)
    /// has a non-null one, so Create(-5m) ranks above the default even though -5 is below zero.
    /// </summary>
    public int CompareTo(Numeric other)
    {
      // A default other ranks below any non-default instance.
      if (other == default(Numeric)) return this == default(Numeric) ? 0 : 1;
      if (this == default(Numeric)) return -1;
      if (Equals(other) ||
          OriginalValue == other.OriginalValue &&
          RoundedValue == other.RoundedValue) return 0;
      if (OriginalValue != other.OriginalValue) return OriginalValue.CompareTo(other.OriginalValue);

      return RoundedValue.CompareTo(other.RoundedValue);
    }

    /// <summary>
    /// Uses the same ordering against a RangedNumeric. The default test on other uses
    /// RangedNumeric's full equality, so a zero-valued RangedNumeric with IsEmpty true or a RangeId
    /// does not count as default.
    /// </summary>
    public int CompareTo(RangedNumeric other)
    {
      if (other == default(RangedNumeric)) return this == default(Numeric) ? 0 : 1;
      if (this == default(Numeric)) return -1;
      // Equals here binds to Equals(object) with a boxed RangedNumeric, which never matches a
      // Numeric, so a 0 result comes from the value test that follows.
      if (Equals(other)
          || OriginalValue == other.OriginalValue &&
          RoundedValue == other.RoundedValue) return 0;

      if (OriginalValue != other.OriginalValue) return OriginalValue.CompareTo(other.OriginalValue);

      return RoundedValue.CompareTo(other.RoundedValue);
    }

    /// <summary>
    /// These operators route through CompareTo, so they inherit its default-first ordering and
    /// ignore Precision and Format.
    /// </summary>
    public static bool operator <(Numeric left, Numeric right) => left.CompareTo(right) < 0;
    public static bool operator <=(Numeric left, Numeric right) => left.CompareTo(right) <= 0;
    public static bool operator >(Numeric left, Numeric right) => left.CompareTo(right) > 0;
    public static bool operator >=(Numeric left, Numeric right) => left.CompareTo(right) >= 0;

    public static bool operator <(Numeric left, RangedNumeric right) => left.CompareTo(right) < 0;
    public static bool operator <=(Numeric left, RangedNumeric right) => left.CompareTo(right) <= 0;
    public static bool operator >(Numeric left, RangedNumeric right) => left.CompareTo(right) > 0;
    public static bool operator >=(Numeric left, RangedNumeric right) => left.CompareTo(right) >= 0;
  }
}
