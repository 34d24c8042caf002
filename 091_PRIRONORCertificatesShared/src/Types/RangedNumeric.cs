/*
 * Extends the Numeric value shape with an optional minimum, maximum, increment step and decrement
 * step, plus an empty flag and a WeighingRangeId. Value fields follow the same constructor rules
 * as Numeric. The range fields are filled afterwards through init properties by the Create
 * factories and Set, so every constructor leaves bounds and steps null. Set replaces the value and
 * keeps bounds and steps, but IsEmpty and RangeId come from its arguments. Conversion to Numeric
 * drops the range data, conversion to decimal yields RoundedValue, and comparisons order by
 * OriginalValue, then RoundedValue.
 */
using System;
using System.Globalization;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.Shared.Types
{
  /// <summary>
  /// Equality with another RangedNumeric covers every property except FormattedValue. Equality with
  /// a Numeric covers only the four value fields that Numeric itself compares.
  /// </summary>
  public readonly struct RangedNumeric : IEquatable<RangedNumeric>, IEquatable<Numeric>, IComparable<RangedNumeric>, IComparable<Numeric>
  {
    /// <summary>
    /// Copies the Numeric value fields as they are, FormattedValue included, and attaches the range
    /// data. rangeId goes both to the constructor and to the initializer, with the same result.
    /// </summary>
    public static RangedNumeric Create(
      Numeric numeric,
      decimal? min = null,
      decimal? max = null,
      decimal? incrementDeltaStep = null,
      decimal? decrementDeltaStep = null,
      bool isEmpty = false,
      WeighingRangeId? rangeId = null)
      => new(numeric.OriginalValue, numeric.RoundedValue, numeric.Precision,
        numeric.Format, numeric.FormattedValue, isEmpty, rangeId)
      {
        Minimum = min, Maximum = max, IncrementDeltaStep = incrementDeltaStep, DecrementDeltaStep = decrementDeltaStep, RangeId = rangeId
      };

    /// <summary>
    /// Returns null when no value is given, whatever the other arguments are.
    /// </summary>
    public static RangedNumeric? Create(
      decimal? originalValue,
      decimal? min,
      decimal? max,
      decimal? incrementDeltaStep,
      decimal? decrementDeltaStep,
      bool isEmpty = false,
      WeighingRangeId? rangeId = null)
      => originalValue.HasValue
        ? Create(originalValue.Value, min, max, incrementDeltaStep, decrementDeltaStep, isEmpty, rangeId)
        : null;

    /// <summary>
    /// The given value doubles as the rounded value. Precision comes from
    /// GetLastSignificantFractionalDigitPosition, and the text uses "F" plus that precision under
    /// the current culture.
    /// </summary>
    public static RangedNumeric Create(
      decimal originalValue,
      decimal? min,
      decimal? max,
      decimal? incrementDeltaStep,
      decimal? decrementDeltaStep = null,
      bool isEmpty = false,
      WeighingRangeId? rangeId = null)
      => new(originalValue, originalValue, originalValue.GetLastSignificantFractionalDigitPosition(), isEmpty, rangeId)
      {
        Minimum = min, Maximum = max, IncrementDeltaStep = incrementDeltaStep, DecrementDeltaStep = decrementDeltaStep, RangeId = rangeId
      };

    /// <summary>
    /// Precision is taken from roundedValue, not originalValue, so the text shows the rounded
    /// figure.
    /// </summary>
    public static RangedNumeric Create(decimal originalValue, decimal roundedValue,
      decimal? min, decimal? max, decimal? incrementDeltaStep, decimal? decrementDeltaStep = null,
      bool isEmpty = false,  WeighingRangeId? rangeId = null)
      => new(originalValue, roundedValue, roundedValue.GetLastSignificantFractionalDigitPosition(), isEmpty, rangeId)
      {
        Minimum = min, Maximum = max, IncrementDeltaStep = incrementDeltaStep, DecrementDeltaStep = decrementDeltaStep, RangeId = rangeId
      };

    /// <summary>
    /// Builds a new value that keeps this instance's Minimum, Maximum and steps, but takes IsEmpty
    /// and RangeId only from the arguments. Example: Set(2.5m, 2.5m) on a value with a RangeId
    /// returns one whose RangeId is null and IsEmpty is false.
    /// </summary>
    public RangedNumeric Set(decimal originalValue, decimal roundedValue, bool isEmpty = false, WeighingRangeId? rangeId = null)
      => new(originalValue, roundedValue, roundedValue.GetLastSignificantFractionalDigitPosition(), isEmpty, rangeId)
      {
        Minimum = Minimum, Maximum = Maximum, IncrementDeltaStep = IncrementDeltaStep, DecrementDeltaStep = DecrementDeltaStep, RangeId = rangeId
      };

    /// <summary>
    /// Works like the other Set, reusing originalValue as the rounded value and resetting IsEmpty
    /// and RangeId the same way.
    /// </summary>
    public RangedNumeric Set(decimal originalValue, bool isEmpty = false, WeighingRangeId? rangeId = null)
      => new(originalValue, originalValue, originalValue.GetLastSignificantFractionalDigitPosition(), isEmpty, rangeId)
      {
        Minimum = Minimum, Maximum = Maximum, IncrementDeltaStep = IncrementDeltaStep, DecrementDeltaStep = DecrementDeltaStep, RangeId = rangeId
      };

    /// <summary>
    /// Keeps formattedValue as given, with no check against roundedValue, and it may be null.
    /// Bounds and steps start null for the factories' initializers to fill.
    /// </summary>
    public RangedNumeric(decimal originalValue, decimal roundedValue, int precision, string format, string? formattedValue, bool isEmpty = false, WeighingRangeId? rangeId = null)
    {
      OriginalValue = originalValue;
      RoundedValue = roundedValue;
      Precision = precision;
      Format = format;
      FormattedValue = formattedValue;
      Minimum = null;
      Maximum = null;
      IncrementDeltaStep = null;
      DecrementDeltaStep = null;
      IsEmpty = isEmpty;
      RangeId = rangeId;
    }

    /// <summary>
    /// The text is printed from roundedValue with the given format under the current culture.
    /// </summary>
    public RangedNumeric(decimal originalValue, decimal roundedValue, int precision, string format, bool isEmpty = false, WeighingRangeId? rangeId = null)
    {
      OriginalValue = originalValue;
      RoundedValue = roundedValue;
      Precision = precision;
      Format = format;
      FormattedValue = roundedValue.ToString(format, CultureInfo.CurrentCulture);
      Minimum = null;
      Maximum = null;
      IncrementDeltaStep = null;
      DecrementDeltaStep = null;
      IsEmpty = isEmpty;
      RangeId = rangeId;
    }

    /// <summary>
    /// Format is "F" plus precision, so precision 3 and 0.5 give "F3" and "0.500" in a culture with
    /// a dot separator.
    /// </summary>
    public RangedNumeric(decimal originalValue, decimal roundedValue, int precision, bool isEmpty = false, WeighingRangeId? rangeId = null)
    {
      OriginalValue = originalValue;
      RoundedValue = roundedValue;
      Precision = precision;
      Format = $"F{precision}";
      FormattedValue = roundedValue.ToString(Format, CultureInfo.CurrentCulture);
      Minimum = null;
      Maximum = null;
      IncrementDeltaStep = null;
      DecrementDeltaStep = null;
      IsEmpty = isEmpty;
      RangeId = rangeId;
    }

    /// <summary>
    /// Rounds through the text: with precision 1 and 7.26, the text is "7.3", and parsing it under
    /// the same culture makes RoundedValue 7.3.
    /// </summary>
    public RangedNumeric(decimal originalValue, int precision, bool isEmpty = false, WeighingRangeId? rangeId = null)
    {
      OriginalValue = originalValue;
      Precision = precision;
      Format = $"F{precision}";
      FormattedValue = originalValue.ToString(Format, CultureInfo.CurrentCulture);
      RoundedValue = decimal.Parse(FormattedValue, CultureInfo.CurrentCulture);
      Minimum = null;
      Maximum = null;
      IncrementDeltaStep = null;
      DecrementDeltaStep = null;
      IsEmpty = isEmpty;
      RangeId = rangeId;
    }

    /// <summary>
    /// format must yield text that decimal.Parse reads under its default Number style, or a
    /// FormatException is thrown. Precision is then derived from the parsed value.
    /// </summary>
    public RangedNumeric(decimal originalValue, string format, bool isEmpty = false, WeighingRangeId? rangeId = null)
    {
      OriginalValue = originalValue;
      Format = format;
      FormattedValue = originalValue.ToString(Format, CultureInfo.CurrentCulture);
      RoundedValue = decimal.Parse(FormattedValue, CultureInfo.CurrentCulture);
      Precision = RoundedValue.GetLastSignificantFractionalDigitPosition();
      Minimum = null;
      Maximum = null;
      IncrementDeltaStep = null;
      DecrementDeltaStep = null;
      IsEmpty = isEmpty;
      RangeId = rangeId;
    }

    public decimal OriginalValue { get; }
    public decimal RoundedValue { get; }
    public int Precision { get; }
    public string Format { get; }
    public string? FormattedValue { get; }
    /// <summary>
    /// These init properties are set only through object initializers, as the factories and Set do.
    /// </summary>
    public decimal? Minimum { get; init; } 
    public decimal? Maximum { get; init; }
    public decimal? IncrementDeltaStep { get; init; } 
    public decimal? DecrementDeltaStep { get; init; }
    public WeighingRangeId? RangeId { get; init; }
    public bool IsEmpty { get; init;  }

    /// <summary>
    /// Leaves out IsEmpty, RangeId, bounds and steps, so a RangedNumeric equals a Numeric that
    /// carries the same value fields.
    /// </summary>
    public bool Equals(Numeric other) => OriginalValue == other.OriginalValue
        && RoundedValue == other.RoundedValue 
        && Precision == other.Precision
        && string.Equals(Format, other.Format, StringComparison.OrdinalIgnoreCase);

    public bool Equals(RangedNumeric other) => IsEmpty == other.IsEmpty && OriginalValue == other.OriginalValue && RoundedValue == other.RoundedValue 
                             && Precision == other.Precision && string.Equals(Format, other.Format, StringComparison.OrdinalIgnoreCase)
                             && Minimum == other.Minimum && Maximum == other.Maximum
                             && IncrementDeltaStep == other.IncrementDeltaStep && DecrementDeltaStep == other.DecrementDeltaStep
                             && RangeId == other.RangeId; 
    /// <summary>
    /// Accepts a boxed Numeric as well as a RangedNumeric; a Numeric is matched through the
    /// value-field comparison.
    /// </summary>
    public override bool Equals(object? obj) => obj switch
    {
      Numeric numeric => Equals(numeric),
      RangedNumeric rangedNumeric => Equals(rangedNumeric),
      _ => false
    };
    
    /// <summary>
    /// IsEmpty and RangeId are left out of the hash. Values that differ only there share a hash,
    /// which stays consistent with Equals.
    /// </summary>
    public override int GetHashCode() => HashCodeHelper.GetHashCode(OriginalValue, RoundedValue, Precision, Format,
      Minimum, Maximum, IncrementDeltaStep, DecrementDeltaStep);

    /// <summary>
    /// Goes through Numeric.Create, so the result keeps the value fields and loses bounds, steps,
    /// IsEmpty and RangeId.
    /// </summary>
    public static implicit operator Numeric?(RangedNumeric numeric) => Numeric.Create(numeric);
    public static implicit operator decimal?(RangedNumeric numeric) => numeric.RoundedValue;
    public static implicit operator decimal(RangedNumeric numeric) => numeric.RoundedValue;
    public static implicit operator decimal?(RangedNumeric? numeric) => numeric is not null ? numeric.Value.RoundedValue : null;

    public static bool operator ==(RangedNumeric left, RangedNumeric right) => left.Equals(right);
    public static bool operator !=(RangedNumeric left, RangedNumeric right) => !left.Equals(right);
    public static bool operator ==(Numeric left, RangedNumeric right) => left.Equals(right);
    public static bool operator !=(Numeric left, RangedNumeric right) => !left.Equals(right);
    public static bool operator ==(RangedNumeric left, Numeric right) => left.Equals(right);
    public static bool operator !=(RangedNumeric left, Numeric right) => !left.Equals(right);

    /// <summary>
    /// All comparison operators go through CompareTo, so they ignore Precision, Format and the
    /// range data.
    /// </summary>
    public static bool operator >(RangedNumeric left, RangedNumeric right) => left.CompareTo(right)>0;
    public static bool operator >(RangedNumeric left, Numeric right) => left.CompareTo(right) > 0;
    public static bool operator <(RangedNumeric left, RangedNumeric right) => left.CompareTo(right)<0;
    public static bool operator <(RangedNumeric left, Numeric right) => left.CompareTo(right) < 0;
    public static bool operator >=(RangedNumeric left, RangedNumeric right) => left.CompareTo(right) >= 0;
    public static bool operator >=(RangedNumeric left, Numeric right) => left.CompareTo(right) >= 0;
    public static bool operator <=(RangedNumeric left,RangedNumeric right) => left.CompareTo(right) <= 0;
    public static bool operator <=(RangedNumeric left, Numeric right) => left.CompareTo(right) <= 0;


    public override string ToString() => FormattedValue!;
    public decimal? ToNullable() => RoundedValue;
    public decimal ToDecimal() => RoundedValue;

    /// <summary>
    /// Orders by OriginalValue, then RoundedValue, so a 0 result can hold between values whose
    /// bounds, steps or format differ. Example: 1.2 against 1.25 is decided on the original values
    /// alone and returns a negative number.
    /// </summary>
    public int CompareTo(RangedNumeric other)
    {
      // A default other ranks below any non-default instance. The default check uses full equality, so
      // IsEmpty and RangeId must also match.
      if (other == default(RangedNumeric)) return this == default(RangedNumeric) ? 0 : 1;
      if (this == default(RangedNumeric)) return -1;
      if (Equals(other) || OriginalValue == other.OriginalValue && RoundedValue == other.RoundedValue) return 0;
      if (OriginalValue != other.OriginalValue) return OriginalValue.CompareTo(other.OriginalValue);

      return RoundedValue.CompareTo(other.RoundedValue);
    }

    /// <summary>
    /// Against a Numeric, the default test on other uses Numeric equality, while this is checked
    /// against default(RangedNumeric). So a zero-valued instance with a RangeId is not default and
    /// ranks above default(Numeric).
    /// </summary>
    public int CompareTo(Numeric other)
    {
      if (other == default(Numeric)) return this == default(RangedNumeric) ? 0 : 1;
      if (this == default(RangedNumeric)) return -1;
      // Equals here picks the Numeric overload, which compares only the four value fields.
      if (Equals(other) || OriginalValue == other.OriginalValue && RoundedValue == other.RoundedValue) return 0;
      if (OriginalValue != other.OriginalValue) return OriginalValue.CompareTo(other.OriginalValue);

      return RoundedValue.CompareTo(other.RoundedValue);
    }
  }
}
