using System;
using System.Globalization;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Extensions;
using PRIRONOR.Certificates.Shared.Types;
namespace PRIRONOR.Certificates.Shared
{
    /// <summary>
    /// Ranged numeric details, such as Numeric value + min,max range.
    /// </summary>
    public readonly struct RangedNumeric :
        IEquatable<RangedNumeric>, IEquatable<Numeric>, IComparable<RangedNumeric>, IComparable<Numeric>
    {
        /// <summary>
        /// Create <see cref="RangedNumeric"/> from the specified numeric.
        /// </summary>
        /// <param name="numeric">The numeric to be wrapped into <see cref="RangedNumeric"/>.</param>
        /// <param name="min">An optional min value.</param>
        /// <param name="max">An optional max value.</param>
        /// <param name="incrementDeltaStep">An optional step of incrementing the value when min/max data is present.</param>
        /// <param name="decrementDeltaStep">An optional step of decrementing the value when min/max data is present.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        /// <returns></returns>
        public static RangedNumeric Create(Numeric numeric,
            decimal? min = default, decimal? max = default, decimal? incrementDeltaStep = default,
            decimal? decrementDeltaStep = default, bool isEmpty = default, WeighingRangeId? rangeId = default)
            => new( numeric.OriginalValue, numeric.RoundedValue, numeric.Precision,
                    numeric.Format, numeric.FormattedValue, isEmpty)
               {
                   Minimum = min, Maximum = max, IncrementDeltaStep = incrementDeltaStep,
                   DecrementDeltaStep = decrementDeltaStep, RangeId = rangeId
               };

        /// <summary>
        /// Create <see cref="RangedNumeric"/> or a null if <paramref name="originalValue"/> was null.
        /// </summary>
        /// <param name="originalValue">An original numeric value, which may be null.</param>
        /// <param name="min">An optional min value.</param>
        /// <param name="max">An optional max value.</param>
        /// <param name="incrementDeltaStep">An optional step of incrementing the value when min/max data is present.</param>
        /// <param name="decrementDeltaStep">An optional step of decrementing the value when min/max data is present.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public static RangedNumeric? Create(decimal? originalValue, decimal? min, decimal? max,
            decimal? incrementDeltaStep, decimal? decrementDeltaStep, bool isEmpty = default, WeighingRangeId? rangeId = default)
            => originalValue.HasValue
                   ? Create(originalValue.Value, min, max, incrementDeltaStep, decrementDeltaStep, isEmpty, rangeId)
                   : null;

        /// <summary>
        /// Create <see cref="RangedNumeric"/> from the specified value.
        /// </summary>
        /// <param name="originalValue">An original numeric value.</param>
        /// <param name="min">An optional min value.</param>
        /// <param name="max">An optional max value.</param>
        /// <param name="incrementDeltaStep">An optional step of incrementing the value when min/max data is present.</param>
        /// <param name="decrementDeltaStep">An optional step of decrementing the value when min/max data is present.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public static RangedNumeric Create(decimal originalValue,
            decimal? min, decimal? max, decimal? incrementDeltaStep, decimal? decrementDeltaStep = default,
            bool isEmpty = default, WeighingRangeId? rangeId = default)
            => new(originalValue, originalValue, originalValue.GetLastSignificantFractionalDigitPosition(),
                   isEmpty)
               {
                   Minimum = min, Maximum = max, IncrementDeltaStep = incrementDeltaStep,
                   DecrementDeltaStep = decrementDeltaStep, RangeId = rangeId
               };

        /// <summary>
        /// Create <see cref="RangedNumeric"/> from the specified value.
        /// </summary>
        /// <param name="originalValue">An original numeric value.</param>
        /// <param name="roundedValue">A rounded numeric value.</param>
        /// <param name="min">An optional min value.</param>
        /// <param name="max">An optional max value.</param>
        /// <param name="incrementDeltaStep">An optional step of incrementing the value when min/max data is present.</param>
        /// <param name="decrementDeltaStep">An optional step of decrementing the value when min/max data is present.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public static RangedNumeric Create(decimal originalValue, decimal roundedValue,
            decimal? min, decimal? max, decimal? incrementDeltaStep, decimal? decrementDeltaStep = default,
            bool isEmpty = default, WeighingRangeId? rangeId = default)
            => new(originalValue, roundedValue, roundedValue.GetLastSignificantFractionalDigitPosition(), isEmpty)
               {
                   Minimum = min, Maximum = max, IncrementDeltaStep = incrementDeltaStep,
                   DecrementDeltaStep = decrementDeltaStep, RangeId = rangeId
               };

        /// <summary>
        /// Set the values of an existing numeric.
        /// </summary>
        /// <param name="originalValue">An original numeric value.</param>
        /// <param name="roundedValue">A rounded numeric value.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public RangedNumeric Set(decimal originalValue, decimal roundedValue,
            bool isEmpty = default, WeighingRangeId? rangeId = default)
            => new(originalValue, roundedValue, roundedValue.GetLastSignificantFractionalDigitPosition(), isEmpty)
               {
                   Minimum = Minimum, Maximum = Maximum, IncrementDeltaStep = IncrementDeltaStep,
                   DecrementDeltaStep = DecrementDeltaStep, RangeId = rangeId
               };

        /// <summary>
        /// Set the values of an existing numeric.
        /// </summary>
        /// <param name="originalValue">An original numeric value.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public RangedNumeric Set(decimal originalValue, bool isEmpty = default, WeighingRangeId? rangeId = default)
            => new(originalValue, originalValue, originalValue.GetLastSignificantFractionalDigitPosition(), isEmpty)
               {
                   Minimum = Minimum, Maximum = Maximum, IncrementDeltaStep = IncrementDeltaStep,
                   DecrementDeltaStep = DecrementDeltaStep, RangeId = rangeId
               };

        /// <summary>
        /// Create an instance of <see cref="RangedNumeric"/> with the specified parameters.
        /// </summary>
        /// <param name="originalValue">Original decimal value without any formatting.</param>
        /// <param name="roundedValue">Rounded decimal value without any formatting.</param>
        /// <param name="precision">The precision to be used for decimal formatting.</param>
        /// <param name="format">A string representation of the numeric formatting with the specified precision.</param>
        /// <param name="formattedValue">The decimal value formatted according to the <paramref name="precision"/> and <paramref name="format"/>.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public RangedNumeric(decimal originalValue, decimal roundedValue, int precision, string format,
            string formattedValue, bool isEmpty = default, WeighingRangeId? rangeId = default)
        {
            // FormattedValue is stored as supplied and is never checked against roundedValue or
            // format. Create(Numeric) relies on this to carry the Numeric's own text unchanged.
            OriginalValue = originalValue;
            RoundedValue = roundedValue;
            Precision = precision;
            Format = format;
            FormattedValue = formattedValue;
            // A struct constructor has to assign every field before it returns. The range members
            // start as null here, and the Create and Set factories fill them afterwards through
            // object initializers, which run after the constructor.
            Minimum = Maximum = IncrementDeltaStep = DecrementDeltaStep = default;
            IsEmpty = isEmpty;
            RangeId = rangeId;
        }

        /// <summary>
        /// Create an instance of <see cref="RangedNumeric"/> with the specified parameters.
        /// </summary>
        /// <param name="originalValue">Original decimal value without any formatting.</param>
        /// <param name="roundedValue">Rounded decimal value without any formatting.</param>
        /// <param name="precision">The precision to be used for decimal formatting.</param>
        /// <param name="format">A string representation of the numeric formatting with the specified precision.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public RangedNumeric(decimal originalValue, decimal roundedValue, int precision, string format, bool isEmpty = default, WeighingRangeId? rangeId = default)
        {
            OriginalValue = originalValue;
            RoundedValue = roundedValue;
            Precision = precision;
            Format = format;
            // FormattedValue depends on the thread's current culture, so the same value can read
            // "123.45" or "123,45".
            FormattedValue = roundedValue.ToString(format, CultureInfo.CurrentCulture);
            Minimum = Maximum = IncrementDeltaStep = DecrementDeltaStep = default;
            IsEmpty = isEmpty;
            RangeId = rangeId;
        }

        /// <summary>
        /// Create an instance of <see cref="RangedNumeric"/> with the specified parameters.
        /// </summary>
        /// <param name="originalValue">Original decimal value without any formatting.</param>
        /// <param name="roundedValue">Rounded decimal value without any formatting.</param>
        /// <param name="precision">The precision to be used for decimal formatting.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public RangedNumeric(decimal originalValue, decimal roundedValue, int precision, bool isEmpty = default, WeighingRangeId? rangeId = default)
        {
            OriginalValue = originalValue;
            RoundedValue = roundedValue;
            Precision = precision;
            // Format is the fixed-point specifier built from precision. For example, precision 2
            // gives "F2" and precision 0 gives "F0".
            Format = $"F{precision}";
            // The text comes from roundedValue, which is stored as given and is not rounded here.
            // For example, 2.347 with precision 2 shows "2.35" (or "2,35", depending on culture)
            // while RoundedValue stays 2.347.
            FormattedValue = roundedValue.ToString(Format, CultureInfo.CurrentCulture);
            Minimum = Maximum = IncrementDeltaStep = DecrementDeltaStep = default;
            IsEmpty = isEmpty;
            RangeId = rangeId;
        }

        /// <summary>
        /// Create an instance of <see cref="RangedNumeric"/> with the specified parameters.
        /// </summary>
        /// <param name="originalValue">Original decimal value without any formatting.</param>
        /// <param name="precision">The precision to be used for decimal formatting.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public RangedNumeric(decimal originalValue, int precision, bool isEmpty = default, WeighingRangeId? rangeId = default)
        {
            OriginalValue = originalValue;
            Precision = precision;
            Format = $"F{precision}";
            FormattedValue = originalValue.ToString(Format, CultureInfo.CurrentCulture);
            // RoundedValue is parsed back from the text just built, so it always equals what is
            // displayed. For example, 12.3456 with precision 2 gives "12.35" and then 12.35. The
            // same culture must be used for formatting and parsing, or the decimal separator would
            // not round-trip.
            RoundedValue = decimal.Parse(FormattedValue, CultureInfo.CurrentCulture);
            Minimum = Maximum = IncrementDeltaStep = DecrementDeltaStep = default;
            IsEmpty = isEmpty;
            RangeId = rangeId;
        }

        /// <summary>
        /// Create an instance of <see cref="RangedNumeric"/> with the specified parameters.
        /// </summary>
        /// <param name="originalValue">Original decimal value without any formatting.</param>
        /// <param name="format">The format to be used for rounding the decimal. The precision is taken from the rounded value by <see cref="NumberExtensions.GetLastSignificantFractionalDigitPosition"/>.</param>
        /// <param name="isEmpty">True if the value and range are undefined, otherwise False.</param>
        /// <param name="rangeId">An optional range Id</param>
        public RangedNumeric(decimal originalValue, string format, bool isEmpty = default, WeighingRangeId? rangeId = default)
        {
            OriginalValue = originalValue;
            Format = format;
            FormattedValue = originalValue.ToString(Format, CultureInfo.CurrentCulture);
            // The format must yield text that decimal.Parse accepts with its default number
            // styles. A currency or percent format such as "C" or "P" adds symbols and makes this
            // throw FormatException.
            RoundedValue = decimal.Parse(FormattedValue, CultureInfo.CurrentCulture);
            // Precision is read from the parsed rounded value, not from the format string. It
            // therefore follows whatever that extension reports for the value, and can differ from
            // the digit count the format names.
            Precision = RoundedValue.GetLastSignificantFractionalDigitPosition();
            Minimum = Maximum = IncrementDeltaStep = DecrementDeltaStep = default;
            IsEmpty = isEmpty;
            RangeId = rangeId;
        }

        /// <summary>
        /// Original value.
        /// </summary>
        public decimal OriginalValue { get; }

        /// <summary>
        /// Rounded value, based on <see cref="Format"/> and <see cref="Precision"/>.
        /// </summary>
        public decimal RoundedValue { get; }

        /// <summary>
        /// Precision of decimal/double value.
        /// </summary>
        public int Precision { get; }

        /// <summary>
        /// Format of numeric decimal value.
        /// </summary>
        public string Format { get; }

        /// <summary>
        /// Decimal value formatted as text, e.g. "123,45".
        /// </summary>
        public string FormattedValue { get; }

        /// <summary>
        /// Optional minimum value in the allowed <see cref="RangedNumeric"/> value, which this instance represents.
        /// </summary>
        public decimal? Minimum { get; init; }

        /// <summary>
        /// Optional maximum value in the allowed <see cref="RangedNumeric"/> value, which this instance represents.
        /// </summary>
        public decimal? Maximum { get; init; }

        /// <summary>
        /// Optional increment delta step when incrementing current value.
        /// </summary>
        public decimal? IncrementDeltaStep { get; init; }

        /// <summary>
        /// Optional decrement delta step when decrementing current value.
        /// </summary>
        public decimal? DecrementDeltaStep { get; init; }

        /// <summary>
        /// Optional range Id this value belongs to.
        /// </summary>
        public WeighingRangeId? RangeId { get; init; }

        /// <summary>
        /// True if the value and range are undefined, otherwise False.
        /// </summary>
        public bool IsEmpty { get; init; }

        /// <summary>
        /// Only the numeric part is compared. Range, step sizes, IsEmpty, RangeId and
        /// FormattedValue are ignored, so a RangedNumeric with a range can equal a plain Numeric.
        /// </summary>
        public bool Equals(Numeric other)
            => OriginalValue == other.OriginalValue && RoundedValue == other.RoundedValue &&
               Precision == other.Precision && string.Equals(Format, other.Format, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Every member except FormattedValue is compared. Decimal == compares numeric value, so
        /// 1.5 and 1.50 count as equal despite their different scale. Format is compared ignoring
        /// case.
        /// </summary>
        public bool Equals(RangedNumeric other)
            => IsEmpty == other.IsEmpty && OriginalValue == other.OriginalValue &&
               RoundedValue == other.RoundedValue && Precision == other.Precision && string.Equals(
                   Format, other.Format, StringComparison.OrdinalIgnoreCase) &&
               Minimum == other.Minimum && Maximum == other.Maximum &&
               IncrementDeltaStep == other.IncrementDeltaStep && DecrementDeltaStep == other.DecrementDeltaStep &&
               RangeId == other.RangeId;

        public override bool Equals(object obj)
        {
            // Numeric is tested first. A boxed Numeric is matched only on value, precision and
            // format.
            if (obj is Numeric numeric)
                return Equals(numeric);
            if (obj is RangedNumeric exDigits)
                return Equals(exDigits);
            return false;
        }

        /// <summary>
        /// IsEmpty and RangeId are left out of the hash. Values that differ only in those members
        /// share a hash code but are still unequal.
        /// </summary>
        public override int GetHashCode()
            => HashCodeHelper.GetHashCode(OriginalValue, RoundedValue, Precision, Format, Minimum, Maximum,
                                          IncrementDeltaStep, DecrementDeltaStep);

        public static implicit operator Numeric?(RangedNumeric numeric)
            => Numeric.Create(numeric);

        /// <summary>
        /// Both decimal conversions yield RoundedValue, not OriginalValue. Arithmetic done through
        /// them works on the rounded figure, e.g. 12.35 rather than 12.3456.
        /// </summary>
        public static implicit operator decimal?(RangedNumeric numeric)
            => numeric.RoundedValue;

        public static implicit operator decimal(RangedNumeric numeric)
            => numeric.RoundedValue;

        /// <summary>
        /// A null RangedNumeric converts to a null decimal rather than to zero.
        /// </summary>
        public static implicit operator decimal?(RangedNumeric? numeric)
            => numeric?.RoundedValue;

        /// <summary>
        /// Equality here is value equality through Equals(RangedNumeric), including range and
        /// RangeId.
        /// </summary>
        public static bool operator ==(RangedNumeric left, RangedNumeric right)
            => left.Equals(right);
        public static bool operator !=(RangedNumeric left, RangedNumeric right)
            => !left.Equals(right);

        public static bool operator ==(Numeric left, RangedNumeric right)
            => left.Equals(right);
        public static bool operator !=(Numeric left, RangedNumeric right)
            => !left.Equals(right);

        public static bool operator ==(RangedNumeric left, Numeric right)
            => left.Equals(right);
        public static bool operator !=(RangedNumeric left, Numeric right)
            => !left.Equals(right);

        /// <summary>
        /// Ordering operators go through CompareTo, so the range members play no part in ordering.
        /// </summary>
        public static bool operator >(RangedNumeric left, RangedNumeric right)
            => left.CompareTo(right) > 0;
        public static bool operator >(RangedNumeric left, Numeric right)
            => left.CompareTo(right) > 0;

        public static bool operator <(RangedNumeric left, RangedNumeric right)
            => left.CompareTo(right) < 0;
        public static bool operator <(RangedNumeric left, Numeric right)
            => left.CompareTo(right) < 0;

        public static bool operator >=(RangedNumeric left, RangedNumeric right)
            => left.CompareTo(right) >= 0;
        public static bool operator >=(RangedNumeric left, Numeric right)
            => left.CompareTo(right) >= 0;

        public static bool operator <=(RangedNumeric left, RangedNumeric right)
            => left.CompareTo(right) <= 0;
        public static bool operator <=(RangedNumeric left, Numeric right)
            => left.CompareTo(right) <= 0;

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        => FormattedValue;

        /// <summary>
        /// Convert to nullable <see cref="decimal"/> value with <see cref="RoundedValue"/>.
        /// </summary>
        public decimal? ToNullable() => RoundedValue;

        /// <summary>
        /// Convert to <see cref="decimal"/> value with <see cref="RoundedValue"/>.
        /// </summary>
        public decimal ToDecimal() => RoundedValue;

        /// <summary>
        /// Compares <see cref="OriginalValue"/>, then <see cref="RoundedValue"/>.
        /// </summary>
        /// <returns>
        /// A signed number indicating the relative values of this instance and the <paramref name="other" /> parameter.
        /// Return 1 if only <paramref name="other"/> was the default value.
        /// Return 0 if this equals to <paramref name="other"/>.
        /// Otherwise the comparison of <see cref="OriginalValue"/> if they differ, else of <see cref="RoundedValue"/>.
        /// </returns>
        public int CompareTo(RangedNumeric other)
        {
            // The all-default struct is handled before any value is looked at, so a default
            // operand sorts first. A value made by Create(0m, ...) is not default,
            // because its Format is "F0" and not null.
            if (other == default(RangedNumeric)) return this == default(RangedNumeric) ? 0 : 1;
            if (this == default(RangedNumeric)) return -1;
            // Equal OriginalValue and RoundedValue give 0 even when Precision, Format or range
            // differ. A result of 0 therefore does not imply Equals.
            if (Equals(other) || OriginalValue == other.OriginalValue && RoundedValue == other.RoundedValue) return 0;
            // OriginalValue decides the order, and RoundedValue only breaks ties. For example,
            // originals 1.26 and 1.24 order by those values whatever their rounding, while two
            // originals of 1.25 rounded to 1.3 and 1.2 order by the rounded values.
            if (OriginalValue != other.OriginalValue) return OriginalValue.CompareTo(other.OriginalValue);
            return RoundedValue.CompareTo(other.RoundedValue);
        }

        /// <summary>
        /// Compares <see cref="OriginalValue"/>, then <see cref="RoundedValue"/>.
        /// </summary>
        /// <returns>
        /// A signed number indicating the relative values of this instance and the <paramref name="other" /> parameter.
        /// Return 1 if only <paramref name="other"/> was the default value.
        /// Return 0 if this equals to <paramref name="other"/>.
        /// Otherwise the comparison of <see cref="OriginalValue"/> if they differ, else of <see cref="RoundedValue"/>.
        /// </returns>
        public int CompareTo(Numeric other)
        {
            // A Numeric equal to its default is handled before any value is looked at, so a
            // default operand sorts first.
            if (other == default(Numeric)) return this == default(RangedNumeric) ? 0 : 1;
            if (this == default(RangedNumeric)) return -1;
            // Range members and IsEmpty are ignored, because Equals(Numeric) and the value checks
            // use only the numeric part.
            if (Equals(other) || OriginalValue == other.OriginalValue && RoundedValue == other.RoundedValue) return 0;
            if (OriginalValue != other.OriginalValue) return OriginalValue.CompareTo(other.OriginalValue);
            return RoundedValue.CompareTo(other.RoundedValue);
        }
    }
}
