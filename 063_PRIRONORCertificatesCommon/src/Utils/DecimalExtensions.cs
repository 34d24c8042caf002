/*
 * Number handling for certificate data: tolerant comparisons whose tolerance grows from 10^-12
 * with the size of the operands, rounding helpers built on DecTruncate and GetFullDecimalCount,
 * and builders for standard and custom format strings. ReformatCertificate walks a certificate by
 * reflection and rewrites the Format of every DecimalNumberDisplay it meets into a space-grouped
 * pattern from CreateFormat, and passes every NumberDisplay to its own Reformat. Several helpers
 * go through the value's text form and look up the separator in the current culture, so their
 * results follow the thread's culture.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data.SqlTypes;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils
{
    public static class DecimalExtensions
    {
        /// <summary>
        /// Groups digits in threes with spaces on both sides of the decimal point, with up to
        /// fifteen places on each side.
        /// </summary>
        private const string GroupSpaceSeparatorFormat = "### ### ### ### ##0.### ### ### ### ###";
        private const string WholeNumbersGroupSpaceSeparatorFormat = "### ### ### ### ##0";

        /// <summary>
        /// Only GroupSpaceSeparators has a pattern; any other value, None included, yields null.
        /// wholeNumbers picks the pattern that has no decimal part.
        /// </summary>
        public static string GetNumberFormatting(this NumberFormatType formatType, bool wholeNumbers = false)
        {
            switch (formatType)
            {
                case NumberFormatType.GroupSpaceSeparators:
                    return wholeNumbers ? WholeNumbersGroupSpaceSeparatorFormat : GroupSpaceSeparatorFormat;
            }
            return null;
        }

        public static void ReformatCertificate(this IBaseCertificate certificate, NumberFormatType formatType)
        {
            // None returns before the null check, so a null certificate combined with None does
            // not throw.
            if (formatType == NumberFormatType.None) return;
            if (certificate == null) throw new ArgumentNullException("certificate");
            certificate.ReformatData(formatType);
        }

        // reformats object data recursively
        private static void ReformatData(this object obj, NumberFormatType formatType)
        {
            if (obj == null || formatType == NumberFormatType.None) return;

            // Walks public instance properties. Properties marked XmlIgnore are skipped, as are
            // those whose getter throws (an indexer read without arguments throws too), those of
            // simple type and those holding null. No record of visited objects is kept, so a
            // shared object reached twice is walked twice.
            var properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty);
            foreach (var p in properties)
            {
                if (p.GetCustomAttribute<XmlIgnoreAttribute>() != null) continue;
                object v;
                try
                {
                    v = p.GetValue(obj, null);
                }
                catch (Exception)
                {
                    continue;
                }
                if (IsSimpleType(p.PropertyType)) continue;
                if (v == null) continue;

                // Matched by exact property type, so a property declared as a subclass or as
                // object falls through to the generic walk below.
                if (p.PropertyType == typeof(DecimalNumberDisplay))
                {
                    ((DecimalNumberDisplay)v).Reformat(formatType);
                    continue;
                }
                if (p.PropertyType == typeof(NumberDisplay))
                {
                    ((NumberDisplay)v).Reformat(formatType);
                    continue;
                }
                // Arrays of simple types and properties declared exactly as IEnumerable<T> of a
                // simple T are skipped; other collections, such as List<int>, are enumerated and
                // each item is walked. An item is walked for its own properties, so a
                // DecimalNumberDisplay held directly in a list is not passed to Reformat itself.
                if (typeof(System.Collections.IEnumerable).IsAssignableFrom(p.PropertyType))
                {
                    // Is Enumerable
                    var collectionType = p.PropertyType;
                    if (collectionType.IsArray && IsSimpleType(collectionType.GetElementType())) continue;
                    if (collectionType.IsGenericType && collectionType.GetGenericTypeDefinition() == typeof(IEnumerable<>) && IsSimpleType(collectionType.GetGenericArguments()[0])) continue;

                    var array = (System.Collections.IEnumerable)v;
                    foreach (var item in array)
                    {
                        item.ReformatData(formatType);
                    }
                }
                else
                {
                    v.ReformatData(formatType);
                }
            }
        }

        /// <summary>
        /// Null counts as simple. Every value type counts, which already covers decimal, double,
        /// DateTime, Guid and enums, and so do string and the listed types; other classes and
        /// interfaces are treated as walkable.
        /// </summary>
        public static bool IsSimpleType(this Type type)
        {
            if (type == null) return true;
            return type.IsValueType
                || type.IsPrimitive
                || new[]
                {
                   typeof(String),
                   typeof(Decimal),
                   typeof(double),
                   typeof(Enum),
                   typeof(DateTime),
                   typeof(DateTimeOffset),
                   typeof(TimeSpan),
                   typeof(Guid)
                }.Contains(type)
                || Convert.GetTypeCode(type) != TypeCode.Object;
        }

        /// <summary>
        /// Formats the value with the custom pattern that CreateFormat builds from the old standard
        /// format; the double and int overloads build the pattern from the value's decimal form.
        /// </summary>
        public static string ReformatValue(this decimal value, string oldFormat, NumberFormatType formatType)
        {
            return value.ToString(value.CreateFormat(oldFormat, formatType));
        }

        public static string ReformatValue(this double value, string oldFormat, NumberFormatType formatType)
        {
            return value.ToString(Convert.ToDecimal(value).CreateFormat(oldFormat, formatType));
        }

        public static string ReformatValue(this int value, string oldFormat, NumberFormatType formatType)
        {
            return value.ToString(Convert.ToDecimal(value).CreateFormat(oldFormat, formatType));
        }

        /// <summary>
        /// Turns a standard format such as "N2" or "P1" into a custom pattern with space grouping
        /// sized to this value. The digits in oldFormat give the decimal count; when there are
        /// none, D, F and N use the value's own scale and P uses the culture's percent decimals.
        /// Blank formats, None, and any first letter other than D, F, N or P return oldFormat
        /// unchanged.
        /// </summary>
        public static string CreateFormat(this decimal value, string oldFormat, NumberFormatType formatType)
        {
            if (String.IsNullOrWhiteSpace(oldFormat) || formatType == NumberFormatType.None)
            {
                return oldFormat;
            }

            var sqlValue = new SqlDecimal(value);
            int binCount;
            if (!int.TryParse(Regex.Replace(oldFormat, "[^0-9]", "").Trim(), out binCount)) binCount = -1;
            // The integer digit count comes from SqlDecimal: for 1234567.5 the precision is 8 and
            // the scale 1, so intCount is 7.
            int intCount = sqlValue.Precision - sqlValue.Scale;
            int decCount = sqlValue.Scale;

            var decSeparator = ".";
            var decFormat = new StringBuilder();

            var formatChar = oldFormat.ToUpper()[0];
            switch(formatChar)
            {
                case 'D':
                case 'F':
                case 'N':
                    if (binCount < 0) binCount = decCount;
                    decFormat.Insert(0, "0");
                    // Builds the integer part from right to left, with a space before every third
                    // '#': with intCount 7 and "N2" the result is "# ### ##0.00". Zero or a value
                    // below one still gets a single '0'.
                    for (var t = 1; t < Math.Max(1, intCount); t++)
                    {
                        if (t != 0 && t % 3 == 0) decFormat.Insert(0, " ");
                        decFormat.Insert(0, "#");
                    }
                    if (binCount > 0)
                    {
                        decFormat.Append(decSeparator);
                        for (var t = 0; t < binCount; t++)
                        {
                            // Decimal places are grouped in threes as well, so five places give
                            // "000 00".
                            if (t != 0 && t % 3 == 0) decFormat.Append(" ");
                            decFormat.Append("0");
                        }
                    }
                    return decFormat.ToString();
                case 'P':
                    if (binCount < 0) binCount = CultureInfo.CurrentCulture.NumberFormat.PercentDecimalDigits;
                    decFormat.Insert(0, "0");
                    // Two extra integer positions leave room for the factor of 100 that '%'
                    // applies in a custom format.
                    for (var t = 1; t < intCount + 2; t++)
                    {
                        if (t != 0 && t % 3 == 0) decFormat.Insert(0, " ");
                        decFormat.Insert(0, "#");
                    }
                    if (binCount > 0)
                    {
                        decFormat.Append(decSeparator);
                        for (var t = 0; t < binCount; t++)
                        {
                            if (t != 0 && t % 3 == 0) decFormat.Append(" ");
                            decFormat.Append("0");
                        }
                    }
                    // Negative percent pattern 0 puts a space before the symbol, so the built
                    // pattern copies that space.
                    if (CultureInfo.CurrentCulture.NumberFormat.PercentNegativePattern == 0) decFormat.Append(" ");
                    decFormat.Append(CultureInfo.CurrentCulture.NumberFormat.PercentSymbol);
                    return decFormat.ToString();
            }

            return oldFormat;
        }

        public static void Reformat(this DecimalNumberDisplay num, NumberFormatType format = NumberFormatType.None)
        {
            // Only Format is rewritten, from ActualValue; nothing happens when the display text or
            // the format is blank.
            if (format == NumberFormatType.None || num == null || String.IsNullOrWhiteSpace(num.Display) || String.IsNullOrWhiteSpace(num.Format)) return;
            num.Format = num.ActualValue.CreateFormat(num.Format, format);
        }

        /// <summary>
        /// Counts the place of the first significant digit of a value below one: 0.05 is scaled to
        /// 0.5 and then to 5, giving 2. Zero and values of magnitude one or more give 0, and the
        /// count stops at 16.
        /// </summary>
        public static int GetFirstDecimalCount(this decimal dVal)
        {
            if (dVal.AlmostEqual(decimal.Zero)) return 0;
            if (Math.Abs(dVal).GreaterThanOrAlmostEqual(decimal.One)) return 0;

            var val = dVal;
            var decimals = 0;

            for(; decimal.Truncate(val) % 10m == 0 && decimals < 16; decimals++, val *= 10m) { }
            return decimals;
        }

        public static bool HasValue(this DecimalNumberDisplay num)
        {
            return num != null ? num.Actual.HasValue : false;
        }

        /// <summary>
        /// Counts decimal places up to the last nonzero digit, reading at most 16 places: 1.2500
        /// prints as "1.25", the last digit above '0' is '5' at index 1, so the count is 2. Whole
        /// numbers give 0.
        /// </summary>
        public static int GetFullDecimalCount(this decimal dVal)
        {
            string decSepStr = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string format = "0." + new String('#', 16);
            string result = dVal.ToString(format);
            int decIndex = result.LastIndexOf(decSepStr, StringComparison.CurrentCultureIgnoreCase);
            if (decIndex < 0) return 0;
            string decPart = result.Substring(decIndex + 1);
            char lastChar = decPart.LastOrDefault(x => x > '0');
            if (lastChar == 0) return 0;
            return decPart.LastIndexOf(lastChar) + 1;
        }

        public static decimal CeilingToNearest(this decimal val, decimal roundTo)
        {
            // For example, 7.2 to the nearest 0.5 gives 14.4, which rises to 15, so the result is
            // 7.5. roundTo must be nonzero, since decimal division by zero throws.
            return (Math.Ceiling(val.DecTruncate(16) / roundTo) * roundTo).DecTruncate(17);
        }

        /// <summary>
        /// Cuts digits instead of rounding, through the current-culture text with up to 18 places:
        /// 3.14159 with 2 has its separator at index 1, which moves to 4, and "3.14" is parsed
        /// back. With 0 or fewer only the integer part is kept, and values with no fractional part
        /// are returned as they are.
        /// </summary>
        public static decimal DecTruncate(this decimal val, int decimals)
        {
            string decSepStr = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string format = "0." + new String('#', 18);
            string result = val.ToString(format);
            int decIndex = result.LastIndexOf(decSepStr, StringComparison.CurrentCultureIgnoreCase);

            if (decIndex < 0) return val;
            if (decimals >= 1) decIndex += (decimals + 1);
            if (decIndex > result.Length) decIndex = result.Length;
            return decimal.Parse(result.Substring(0, decIndex));
        }

        public static decimal RoundTo(this decimal val, int decimals)
        {
            // Truncating one place past the target first keeps farther digits from reaching the
            // midpoint: 2.4449 to 2 places becomes 2.444 and then 2.44.
            return Math.Round(val.DecTruncate(decimals + 1), decimals, MidpointRounding.AwayFromZero);
        }

        public static decimal RoundToStrict(this decimal val, int decimals, int significantFigures)
        {
            // When the integer part has more digits than significantFigures, the value is scaled
            // down by a power of ten, rounded and scaled back: 5432.1 with 2 figures and 0
            // decimals uses scale 100, rounds 54.321 to 54 and returns 5400. Zero and negative
            // values give negative infinity or NaN from Log10, fail the test and are only rounded.
            if (Math.Ceiling(Math.Log10((double)val)) > significantFigures)
            {
                int scaleExponent = (int)Math.Floor(Math.Log10((double)val)) - (significantFigures - 1);
                decimal scale = (decimal)Math.Pow(10.0, scaleExponent);
                return (val / scale).RoundToStrict(decimals, significantFigures) * scale;
            }
            else
            {
                // Rounds to one extra place first, capped at 12 places, so 2.4449 to 2 decimals
                // becomes 2.445 and then 2.45.
                return Math.Round(Math.Round(val, Math.Min(12, decimals + 1), MidpointRounding.AwayFromZero), decimals, MidpointRounding.AwayFromZero);
            }
        }

        public static decimal RoundUp(this decimal number, int digits)
        {
            // Rounds toward positive infinity at the given place: 1.231 with 2 gives 1.24, and
            // -1.239 gives -1.23.
            return Math.Ceiling(number * (decimal)Math.Pow(10, digits)) / (decimal)Math.Pow(10, digits);
        }

        public static decimal RoundToMaxSignificantDigits(this decimal val)
        {
            return val.RoundToSignificantDigits(12);
        }

        public static decimal RoundToProperNearest(this decimal val, decimal roundTo)
        {
            if (roundTo == decimal.Zero) return val;

            // Steps such as 0.01 or 1 are plain decimal places and go through Math.Round; other
            // steps, such as 0.05 or 10, round to a multiple.
            if (roundTo.IsPointOnePercision())
            {
                return val.RoundToNearestPrecision(roundTo);
            }
            else
            {
                return val.RoundToNearest(roundTo);
            }
        }

        /// <summary>
        /// True only when the value is exactly ten to a non-positive power: 0.01 has 2 places and
        /// 100 × 0.01 is 1, while 0.05 gives 5 and is false.
        /// </summary>
        public static bool IsPointOnePercision(this decimal readability)
        {
            int length = readability.GetFullDecimalCount();
            return ((decimal)Math.Pow(10, length) * readability) == decimal.One;
        }

        public static decimal RoundToNearest(this decimal val, decimal roundTo)
        {
            // Scales both operands so that a fractional step becomes whole: 7.23 to the nearest
            // 0.05 scales by 100 to 723 and 5, then 144.6 rounds half away from zero to 145, and
            // 725 / 100 gives 7.25.
            var scaleFactor = roundTo < decimal.One ? (decimal)Math.Pow(10, roundTo.GetFullDecimalCount()) : decimal.One;
            val *= scaleFactor;
            roundTo *= scaleFactor;

            return (Math.Round(val / roundTo, 0, MidpointRounding.AwayFromZero) * roundTo / scaleFactor).DecTruncate(17);
        }

        public static decimal RoundToNearestPrecision(this decimal value, decimal roundTo)
        {
            // Rounds to as many places as roundTo has, half away from zero.
            var decCount = roundTo.GetFullDecimalCount();            
            return Math.Round(value, decCount, MidpointRounding.AwayFromZero);
        }

        public static decimal RoundToNearest(this decimal val, string formatString)
        {
            // formatString is read as a letter followed by a place count, such as "F2"; without a
            // readable count the value is only truncated to 16 places. A null or empty string
            // throws from Substring.
            var first = val.DecTruncate(16);
            int decs;
            if (!int.TryParse(formatString.Substring(1), out decs)) return first;
            return val.RoundTo(decs);
        }

        public static decimal RoundToNearestCeiling(this decimal val, decimal roundTo)
        {
            // Exact multiples are returned unchanged; roundTo must be nonzero, because the
            // remainder by zero throws.
            if (val % roundTo == decimal.Zero) return val;

            if (roundTo > decimal.One)
            {
                // Adding half a step and then rounding to the nearest step gives the next multiple
                // up for positive values: 12 with step 5 gives 14.5 / 5 = 2.9, which rounds to 3,
                // so the result is 15.
                return (Math.Round((val + (roundTo / new decimal(2.0))) / roundTo, 0, MidpointRounding.AwayFromZero) * roundTo).DecTruncate(17);
            }
            else
            {
                var decCount = roundTo.GetFullDecimalCount();
                // Steps of one or less use Ceiling directly, then round off noise at roundTo's
                // place count: 0.123 with step 0.05 gives 2.46, which rises to 3, so the result is
                // 0.15.
                return Math.Round(Math.Ceiling(val / roundTo) * roundTo, decCount).DecTruncate(17);
            }
        }

        /// <summary>
        /// The base tolerance of 10^-12 used by all the Almost comparisons.
        /// </summary>
        private static readonly decimal DblEpsilon = (decimal)Math.Pow(10, -12);

        /// <summary>
        /// A null display, or one without an Actual value, counts as missing. Two missing values
        /// are equal, a missing value never equals a present one, and against a double a missing
        /// display is never equal.
        /// </summary>
        public static bool AlmostEqual(this DecimalNumberDisplay l, double r) { if (l == null || !l.Actual.HasValue) return false; return AlmostEqual(l.ActualValue, (decimal)r); }
        public static bool AlmostEqual(this DecimalNumberDisplay l, decimal? r) { if ((l == null || !l.Actual.HasValue) && !r.HasValue) return true; if ((l == null || !l.Actual.HasValue) && r.HasValue) return false; if (!r.HasValue) return false; return AlmostEqual(l.ActualValue, r.Value); }
        /// <summary>
        /// These nullable overloads treat null as zero through GetValueOrDefault.
        /// </summary>
        public static bool AlmostEqual(this decimal? l, decimal r) { return AlmostEqual(r, l.GetValueOrDefault()); }
        public static bool AlmostEqual(this decimal l, decimal? r) { return AlmostEqual(l, r.GetValueOrDefault()); }

        public static bool AlmostEqual(this decimal l, decimal r)
        {
            return AlmostEqual(l, r, DblEpsilon);
        }

        public static bool AlmostEqual(this decimal l, decimal r, decimal epsilon)
        {
            if (l == r) return true;
            // The tolerance grows with the size of the operands: for 1 and 1.000000000005 it is (1
            // + 1.000000000005 + 10) × 10^-12, about 1.2 × 10^-11, so their difference of 5 ×
            // 10^-12 counts as equal.
            var epsilonK = (Math.Abs(l) + Math.Abs(r) + new decimal(10.0)) * epsilon;
            var f = l - r;
            return (-epsilonK) < f && epsilonK > f;
        }

        /// <summary>
        /// Display overloads treat missing values as AlmostEqual does; nullable decimal overloads
        /// treat null as zero.
        /// </summary>
        public static bool GreaterThanOrAlmostEqual(this DecimalNumberDisplay l, double r) { if (l == null || !l.Actual.HasValue) return false; return GreaterThanOrAlmostEqual(l.Actual.GetValueOrDefault(), (decimal)r); }
        public static bool GreaterThanOrAlmostEqual(this DecimalNumberDisplay l, decimal? r) { if ((l == null || !l.Actual.HasValue) && !r.HasValue) return true; if ((l == null || !l.Actual.HasValue) && r.HasValue) return false; if (!r.HasValue) return false; return GreaterThanOrAlmostEqual(l.Actual.Value, r.Value); }
        public static bool GreaterThanOrAlmostEqual(this decimal l, decimal? r) { return GreaterThanOrAlmostEqual(l, r.GetValueOrDefault()); }
        public static bool GreaterThanOrAlmostEqual(this decimal? l, decimal r) { return GreaterThanOrAlmostEqual(l.GetValueOrDefault(), r); }

        public static bool GreaterThanOrAlmostEqual(this decimal l, decimal r)
        {
            if (l == r) return true;
            var epsilonK = (Math.Abs(l) + Math.Abs(r) + new decimal(10.0)) * DblEpsilon;
            var f = l - r;
            // True when within the same tolerance as AlmostEqual, or when l is strictly greater.
            return ((-epsilonK) < f && epsilonK > f) || l > r;
        }

        public static bool LessThanOrAlmostEqual(this DecimalNumberDisplay l, decimal? r) { if ((l == null || !l.Actual.HasValue) && !r.HasValue) return true; if ((l == null || !l.Actual.HasValue) && r.HasValue) return false; if (!r.HasValue) return false; return LessThanOrAlmostEqual(l.Actual.Value, r.Value); }
        public static bool LessThanOrAlmostEqual(this DecimalNumberDisplay l, double r) { if (l == null || !l.Actual.HasValue) return false; return LessThanOrAlmostEqual(l.Actual.Value, (decimal)r); }
        public static bool LessThanOrAlmostEqual(this decimal l, decimal? r) { return LessThanOrAlmostEqual(l, r.GetValueOrDefault()); }
        public static bool LessThanOrAlmostEqual(this decimal? l, decimal r) { return LessThanOrAlmostEqual(l.GetValueOrDefault(), r); }

        public static bool LessThanOrAlmostEqual(this decimal l, decimal r)
        {
            if (l == r) return true;
            var epsilonK = (Math.Abs(l) + Math.Abs(r) + new decimal(10.0)) * DblEpsilon;
            var f = l - r;
            // The mirror of GreaterThanOrAlmostEqual: true within tolerance or when l is strictly
            // less.
            return ((-epsilonK) < f && epsilonK > f) || l < r;
        }

        public static int AlmostCompare(this decimal l, decimal? r) { return AlmostCompare(l, r.GetValueOrDefault()); }

        /// <summary>
        /// Returns 0 within tolerance, 1 when l exceeds r by at least the tolerance, and -1
        /// otherwise.
        /// </summary>
        public static int AlmostCompare(this decimal l, decimal r)
        {
            if (l.AlmostEqual(r)) return 0;
            var epsilonK = (Math.Abs(l) + Math.Abs(r) + new decimal(10.0)) * DblEpsilon;
            var f = l - r;
            if (epsilonK <= f) return 1;
            return -1;
        }

        public static int GetDecimalCountForPercentage(this decimal value)
        {
            // Two fewer decimals than the first significant place, since a percentage shifts two
            // places: 0.0005 gives 4 - 2 = 2, so it shows as 0.05%.
            var dec = value.GetFirstDecimalCount() - 2;
            if (dec < 0) dec = 0;
            return dec;
        }

        public static string GetPercentFormatStringWithoutSpace(this decimal value, bool preserveLastZero, bool spaceGroupSeparator)
        {
            return Extensions.ComposePercentageStringFormat(GetDecimalCountForPercentage(value).GetFormatStringForDecimals(preserveLastZero, spaceGroupSeparator));
        }

        public static string GetPercentFormatStringWithoutSpace(this decimal value, int minLength, bool preserveLastZero, bool spaceGroupSeparator)
        {
            // minLength widens the count: with 0.0005 and minLength 3 the count is 4 + 3 - 3 = 4;
            // it never drops below 0.
            var dec = value.GetFirstDecimalCount() + minLength - 3;
            if (dec < 0) dec = 0;
            return Extensions.ComposePercentageStringFormat(dec.GetFormatStringForDecimals(preserveLastZero, spaceGroupSeparator));
        }

        public static string GetPercentFormatString(this decimal value)
        {
            var dec = value.GetDecimalCountForPercentage();
            return string.Format("P{0}", dec);
        }

        public static string GetPercentFormatString(this decimal value, int minLength)
        {
            var dec = value.GetFirstDecimalCount() + minLength - 3;
            if (dec < 0) dec = 0;
            return string.Format("P{0}", dec);
        }

        public static string GetSignificantDigitsPercentFormatString(this decimal value, int digits)
        {
            value *= 100m;
            // orderNum is the number of integer digits in the percent value: 0.1234 becomes 12.34,
            // giving 2, and with 3 digits one decimal remains, so the pattern is "00.0%". Zero and
            // negative values get no integer digits and put all the digits after the point.
            decimal orderNum = value <= 0 ? 0 : Math.Floor((decimal)Math.Log10((double)value) + 1);
            decimal decCount = orderNum < digits ? digits - orderNum : 0;

            StringBuilder sb = new StringBuilder("0");
            
            for (int i = 1; i < orderNum; i++)
            {
                sb.Append("0");
            }
            if (decCount > 0)
            {
                sb.Append(".");
                for (int i = 0; i < decCount; i++)
                {
                    sb.Append("0");
                }
            }
            sb.Append("%");
            return sb.ToString();
        }

        public static string GetSignificantDigitsFormatString(this decimal value, int sigFigs)
        {
            double dec = GetSignificantDigitsPlace(value, sigFigs);

            return string.Format("{0}{1}", Extensions.NumberFormatBase, dec);
        }

        public static int GetSignificantDigitsPlace(this decimal value, int sigFigs)
        {
            // Gives the decimal places needed to show sigFigs significant digits: 0.0123 with 3
            // has a log10 floor of -2, so 3 - 1 + 2 = 4, while large values give 0. value must be
            // nonzero, because Log10 of zero is negative infinity and the cast to decimal throws
            // OverflowException.
            return Math.Max(sigFigs - 1 - (int)Math.Floor((decimal)Math.Log10((double)Math.Abs(value))), 0);
        }

        public static decimal RoundToSignificantDigits(this decimal d, int digits)
        {
            if (d == decimal.Zero) return d;
            // scale is the next power of ten above |d|, so d / scale lies in [0.1, 1): 1234.5 with
            // 2 digits gives 0.12345, which rounds to 0.12, and times 10^4 that is 1200.
            decimal scale = (decimal)Math.Pow(10, Math.Floor(Math.Log10((double)Math.Abs(d))) + 1);
            // Math.Round on decimal rounds half to even here, unlike RoundTo; zero input is
            // returned as it is.
            return (scale * Math.Round(d / scale, digits)).DecTruncate(17);
        }

        public static string GetFormatString(this decimal value)
        {
            var dec = value.GetFirstDecimalCount();
            // Writes the base prefix followed by the first significant decimal place, so 0.05
            // gives the base plus "2".
            return string.Format("{1}{0}", dec, Extensions.NumberFormatBase);
        }

        public static string GetFullFormatString(this decimal value)
        {
            var dec = value.GetFullDecimalCount();
            return string.Format("{1}{0}", dec, Extensions.NumberFormatBase);
        }

        public static string GetFullFormatString(this decimal value, int minLen)
        {
            var dec = value.GetFullDecimalCount();
            // realLen counts the digits shown, without the separator or leading zeros: 0.05 prints
            // as "0.05" and leaves "5", length 1, so with minLen 3 two places are added, giving 4.
            var realLen = value.ToString("###############0.0###############").Replace(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator, "").TrimStart(new char[]{'0'}).Length;
            if (realLen < minLen)
            {
                dec += (minLen - realLen);
            }
            return string.Format("{1}{0}", dec, Extensions.NumberFormatBase);
        }

        public static bool IsDecimal(this string value)
        {
            decimal val;
            // Parses with the current culture; blank strings are not decimals.
            return !string.IsNullOrWhiteSpace(value) && decimal.TryParse(value, out val);
        }

        public static bool IsInRangeInclusive(this string value, decimal minInclusive, decimal maxInclusive)
        {
            decimal val = 0;
            // Both bounds are inclusive; blank or unparsable text counts as out of range.
            if (string.IsNullOrWhiteSpace(value) || !decimal.TryParse(value, out val)) return false;
            return val >= minInclusive && val <= maxInclusive;
        }

        public static bool IsInRange(this string value, decimal min, decimal max)
        {
            decimal val = 0;
            // Both bounds are exclusive here.
            if (string.IsNullOrWhiteSpace(value) || !decimal.TryParse(value, out val)) return false;
            return val > min && val < max;
        }
    }
}
