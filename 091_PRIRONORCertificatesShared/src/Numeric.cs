namespace PRIRONOR.Certificates.Shared
{
    using System;
    using System.Globalization;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.Shared.Extensions;

    /// <summary>
    /// A numeric value carrier that represents a data with a precision, rounding and formatting rules.
    /// </summary>
    public readonly struct Numeric: IEquatable<Numeric>, IComparable<Numeric>, IComparable<RangedNumeric>
    {
        /// <summary>
        /// Transforms a ranged numeric in this type preserving the appropriate precisions and formatting.
        /// </summary>
        /// <returns>Numeric instance</returns>
        /// <param name="numeric">Ranged numeric to transform.</param>
        public static Numeric Create(RangedNumeric numeric)
        {
            // FormattedValue is copied as given, not rebuilt from the rounded value, so it keeps
            // whatever culture produced it.
            return new Numeric(numeric.OriginalValue, numeric.RoundedValue, numeric.Precision, numeric.Format, numeric.FormattedValue);
        }

        /// <summary>
        /// Transforms a nullable ranged numeric in this type preserving the appropriate precisions and formatting.
        /// </summary>
        /// <returns>Numeric instance or a null value</returns>
        /// <param name="numeric">Ranged numeric to transform.</param>
        public static Numeric? Create(RangedNumeric? numeric)
        {
            // A null input gives null instead of a default Numeric.
            return numeric is RangedNumeric value ? new Numeric?(Create(value)) : null;
        }

        /// <summary>
        /// Transforms a nullable initial value (decimal) in this type.
        /// </summary>
        /// <returns>Numeric instance or a null value</returns>
        /// <param name="originalValue">Value to transform, can be null.</param>
        public static Numeric? Create(decimal? originalValue)
        {
            return originalValue is decimal value ? new Numeric?(Create(value)) : null;
        }

        /// <summary>
        /// Transforms a non-null initial value (decimal) in this type.
        /// </summary>
        /// <returns>Numeric instance</returns>
        /// <param name="originalValue">Value to transform.</param>
        public static Numeric Create(decimal originalValue)
        {
            // The rounded value equals the original. Precision comes from the value's last
            // significant fractional digit, and the format becomes "F" plus that precision.
            return new Numeric(originalValue, originalValue, originalValue.GetLastSignificantFractionalDigitPosition());
        }

        /// <summary>
        /// Transforms a non-null initial and rounded values (decimal) in this type.
        /// </summary>
        /// <returns>Numeric instance</returns>
        /// <param name="originalValue">Value before transformations, rounding, etc.</param>
        /// <param name="roundedValue">A rounded value to transform, when it is known.</param>
        public static Numeric Create(decimal originalValue, decimal roundedValue)
        {
            // Precision is derived from the rounded value, not the original, so it reflects the
            // digits that are displayed.
            return new Numeric(originalValue, roundedValue, roundedValue.GetLastSignificantFractionalDigitPosition());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Numeric"/> struct.
        /// </summary>
        /// <param name="originalValue">Raw value.</param>
        /// <param name="roundedValue">Rounded value according to the defined precision.</param>
        /// <param name="precision">Number of decimal places (digit position after the comma).</param>
        /// <param name="format">C# initializer format, default if not specified.</param>
        /// <param name="formattedValue">Formatted value to display.</param>
        public Numeric(decimal originalValue, decimal roundedValue, int precision, string format, string formattedValue)
        {
            this.OriginalValue = originalValue;
            this.RoundedValue = roundedValue;
            this.Precision = precision;
            this.Format = format;
            this.FormattedValue = formattedValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Numeric"/> struct.
        /// </summary>
        /// <param name="originalValue">Raw value.</param>
        /// <param name="roundedValue">Rounded value according to the defined precision.</param>
        /// <param name="precision">Number of decimal places (digit position after the comma).</param>
        /// <param name="format">C# initializer format, default if not specified.</param>
        public Numeric(decimal originalValue, decimal roundedValue, int precision, string format)
        {
            this.OriginalValue = originalValue;
            this.RoundedValue = roundedValue;
            this.Precision = precision;
            this.Format = format;
            // The text is fixed using the culture current at construction time. A later culture
            // change does not update it. A null format gives the general decimal format.
            this.FormattedValue = roundedValue.ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Numeric"/> struct.
        /// </summary>
        /// <param name="originalValue">Raw value.</param>
        /// <param name="roundedValue">Rounded value according to the defined precision.</param>
        /// <param name="precision">Number of decimal places (digit position after the comma).</param>
        public Numeric(decimal originalValue, decimal roundedValue, int precision)
        {
            this.OriginalValue = originalValue;
            this.RoundedValue = roundedValue;
            this.Precision = precision;
            // For example, precision 2 gives "F2". RoundedValue is stored as passed, and only
            // FormattedValue reflects the precision.
            this.Format = string.Format("F{0}", precision);
            this.FormattedValue = roundedValue.ToString(this.Format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Numeric"/> struct.
        /// </summary>
        /// <param name="originalValue">Raw value.</param>
        /// <param name="precision">Number of decimal places (digit position after the comma).</param>
        public Numeric(decimal originalValue, int precision)
        {
            this.OriginalValue = originalValue;
            this.Precision = precision;
            this.Format = string.Format("F{0}", precision);
            this.FormattedValue = originalValue.ToString(this.Format, CultureInfo.CurrentCulture);
            // The rounded value comes from formatting and then parsing the same text in the same
            // culture. For example, 2.347m with precision 2 becomes "2.35" and then 2.35m, so
            // RoundedValue always matches what is displayed.
            this.RoundedValue = decimal.Parse(this.FormattedValue, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Numeric"/> struct.
        /// </summary>
        /// <param name="originalValue">Raw value.</param>
        /// <param name="format">C# initializer format, default if not specified.</param>
        public Numeric(decimal originalValue, string format)
        {
            this.OriginalValue = originalValue;
            this.Format = format;
            this.FormattedValue = originalValue.ToString(this.Format, CultureInfo.CurrentCulture);
            // The format must produce text that decimal.Parse accepts with its default number
            // style. Output with a currency or percent symbol throws FormatException here.
            this.RoundedValue = decimal.Parse(this.FormattedValue, CultureInfo.CurrentCulture);
            // Precision is taken from the parsed result rather than from the format string.
            this.Precision = this.RoundedValue.GetLastSignificantFractionalDigitPosition();
        }

        /// <summary>
        /// Gets value before transformations, rounding, etc.
        /// </summary>
        public decimal OriginalValue { get; }

        /// <summary>
        /// Gets value rounded according to the defined precision.
        /// </summary>
        public decimal RoundedValue { get; }

        /// <summary>
        /// Gets precision, number of decimal places (digit position after the comma).
        /// </summary>
        public int Precision { get; }

        /// <summary>
        /// Gets initializer format.
        /// </summary>
        public string Format { get; }

        /// <summary>
        /// Gets decimal value with formatting and culture info applied.
        /// </summary>
        public string FormattedValue { get; }

        /// <summary>
        /// Determines whether the specified <see cref="Numeric"/> is equal to the current <see cref="Numeric"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="Numeric"/> is equal to the current <see cref="Numeric"/>; otherwise, <c>false</c></returns>
        /// <param name="other">Other <see cref="Numeric"/> to compare with the current <see cref="Numeric"/> instance.</param>
        public bool Equals(Numeric other)
        {
            // FormattedValue is not compared, and Format is compared ignoring case, so "f2" and
            // "F2" count as equal.
            return this.OriginalValue == other.OriginalValue && this.RoundedValue == other.RoundedValue && this.Precision == other.Precision && string.Equals(this.Format, other.Format, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        public override bool Equals(object obj)
        {
            if (obj is Numeric value)
            {
                return this.Equals(value);
            }

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetHashCode(this.OriginalValue, this.RoundedValue, this.Precision, this.Format);
        }

        /// <summary>
        /// Performs a cast between Numeric instance and a nullable decimal.
        /// </summary>
        /// <returns>Instance of the decimal type or null.</returns>
        /// <param name="numeric">Numeric instance to cast.</param>
        public static implicit operator decimal?(Numeric numeric)
        {
            // The result is never null, and it carries the rounded value, not the original.
            return new decimal?(numeric.RoundedValue);
        }

        /// <summary>
        /// Performs a cast between Numeric instance and a decimal.
        /// </summary>
        /// <returns>Instance of the decimal type.</returns>
        /// <param name="numeric">Numeric instance to cast.</param>
        public static implicit operator decimal(Numeric numeric)
        {
            return numeric.RoundedValue;
        }

        /// <summary>
        /// Performs a cast between Numeric instance nullable and a decimal nullable.
        /// </summary>
        /// <returns>Instance of the decimal type or null</returns>
        /// <param name="numeric">Numeric instance to cast.</param>
        public static implicit operator decimal?(Numeric? numeric)
        {
            // A null Numeric? gives null. Otherwise the result is the rounded value.
            return numeric?.RoundedValue;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Numeric"/> is equal to the current <see cref="Numeric"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="Numeric"/> is equal to the current <see cref="Numeric"/>; otherwise, <c>false</c></returns>
        /// <param name="left">Left instance to compare with the right instance.</param>
        /// <param name="right">Right instance to compare with the left instance.</param>
        public static bool operator ==(Numeric left, Numeric right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Numeric"/> is not equal to the current <see cref="Numeric"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="Numeric"/> is not equal to the current <see cref="Numeric"/>; otherwise, <c>false</c></returns>
        /// <param name="left">Left instance to compare with the right instance.</param>
        /// <param name="right">Right instance to compare with the left instance.</param>
        public static bool operator !=(Numeric left, Numeric right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Returns a String representation of the value instance.
        /// </summary>
        public override string ToString()
        {
            // The result is the text fixed at construction, in the culture that was current then.
            return this.FormattedValue;
        }

        /// <summary>
        /// Converts this instance to a Nullable of decimal.
        /// </summary>
        public decimal? ToNullable()
        {
            return new decimal?(this.RoundedValue);
        }

        /// <summary>
        /// Converts this instance to a decimal.
        /// </summary>
        public decimal ToDecimal()
        {
            return this.RoundedValue;
        }

        /// <summary>
        /// Comparison of two Numeric instances.
        /// </summary>
        public int CompareTo(Numeric other)
        {
            // default(Numeric) ranks lower than any other instance and equal to itself.
            if (other == default(Numeric))
            {
                return this == default(Numeric) ? 0 : 1;
            }

            if (this == default(Numeric))
            {
                return -1;
            }

            if (this.Equals(other))
            {
                return 0;
            }

            // Ordering ignores precision and format. Values that Equals treats as different can
            // still compare as 0 here.
            if (this.OriginalValue == other.OriginalValue && this.RoundedValue == other.RoundedValue)
            {
                return 0;
            }

            // OriginalValue decides the order first. For example, original 1.24 (rounded 1.2)
            // sorts before original 1.26 (rounded 1.3).
            if (this.OriginalValue != other.OriginalValue)
            {
                return this.OriginalValue.CompareTo(other.OriginalValue);
            }

            // This is reached only when the original values match, so RoundedValue acts purely as
            // a tiebreaker.
            if (this.RoundedValue != other.RoundedValue)
            {
                return this.RoundedValue.CompareTo(other.RoundedValue);
            }

            return 0;
        }

        /// <summary>
        /// Comparison of a Numeric instance with a RangedNumeric instance.
        /// </summary>
        public int CompareTo(RangedNumeric other)
        {
            // An argument equal to default(RangedNumeric) ranks lower than any other instance,
            // just as in the Numeric overload.
            if (other == default(RangedNumeric))
            {
                return this == default(Numeric) ? 0 : 1;
            }

            if (this == default(Numeric))
            {
                return -1;
            }

            if (this.Equals((object)other))
            {
                return 0;
            }

            // As in the Numeric overload, matching original and rounded values give 0 regardless
            // of precision or format.
            if (this.OriginalValue == other.OriginalValue && this.RoundedValue == other.RoundedValue)
            {
                return 0;
            }

            if (this.OriginalValue != other.OriginalValue)
            {
                return this.OriginalValue.CompareTo(other.OriginalValue);
            }

            if (this.RoundedValue != other.RoundedValue)
            {
                return this.RoundedValue.CompareTo(other.RoundedValue);
            }

            return 0;
        }

        /// <summary>
        /// Determines whether the left instance is less than the right Numeric instance.
        /// </summary>
        public static bool operator < (Numeric left, Numeric right)
        {
            // All ordering operators go through CompareTo, so a right operand equal to
            // default(Numeric) leaves any other left operand greater.
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Determines whether the left instance is less than or equal to the right Numeric instance.
        /// </summary>
        public static bool operator <= (Numeric left, Numeric right)
        {
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Determines whether the left instance is greater than the right Numeric instance.
        /// </summary>
        public static bool operator > (Numeric left, Numeric right)
        {
            return left.CompareTo(right) > 0;
        }

        /// <summary>
        /// Determines whether the left instance is greater than or equal to the right Numeric instance.
        /// </summary>
        public static bool operator >= (Numeric left, Numeric right)
        {
            return left.CompareTo(right) >= 0;
        }

        /// <summary>
        /// Determines whether the left instance is less than the right RangedNumeric instance.
        /// </summary>
        public static bool operator < (Numeric left, RangedNumeric right)
        {
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Determines whether the left instance is less than or equal to the right RangedNumeric instance.
        /// </summary>
        public static bool operator <= (Numeric left, RangedNumeric right)
        {
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Determines whether the left instance is greater than the right RangedNumeric instance.
        /// </summary>
        public static bool operator > (Numeric left, RangedNumeric right)
        {
            return left.CompareTo(right) > 0;
        }

        /// <summary>
        /// Determines whether the left instance is greater than or equal to the right RangedNumeric instance.
        /// </summary>
        public static bool operator >= (Numeric left, RangedNumeric right)
        {
            return left.CompareTo(right) >= 0;
        }

    }
}
