using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// The double and NumberDisplay counterparts of DecimalExtensions: tolerant comparisons with the
    /// same relative tolerance of 1e-12, and the rounding and format helpers, computed through
    /// decimal where the decimal versions define the rule.
    /// </summary>
    public static partial class Extensions
    {
        private const double DblEpsilon = 1e-12;

        public static bool HasValue(this NumberDisplay num)
        {
            return num != null && num.Actual.HasValue;
        }

        public static bool AlmostEqual(this NumberDisplay l, double r) { if (l == null || !l.Actual.HasValue) return false; return AlmostEqual(l.Actual.Value, r); }
        /// <summary>
        /// Two missing values count as equal; a missing value is never equal to a present one.
        /// </summary>
        public static bool AlmostEqual(this NumberDisplay l, double? r) { if ((l == null || !l.Actual.HasValue) && !r.HasValue) return true; if (l == null || !l.Actual.HasValue || !r.HasValue) return false; return AlmostEqual(l.Actual.Value, r.Value); }
        /// <summary>
        /// A null double is compared as zero.
        /// </summary>
        public static bool AlmostEqual(this double? l, double? r) { if (!l.HasValue || !r.HasValue) return !l.HasValue && !r.HasValue; return AlmostEqual(l.Value, r.Value); }
        public static bool AlmostEqual(this double? l, double r) { return AlmostEqual(r, l.GetValueOrDefault()); }
        public static bool AlmostEqual(this double l, double? r) { return AlmostEqual(l, r.GetValueOrDefault()); }

        public static int AlmostCompare(this double l, double? r) { return AlmostCompare(l, r.GetValueOrDefault()); }

        /// <summary> 0 within the tolerance of AlmostEqual, otherwise the sign of l minus r. </summary>
        public static int AlmostCompare(this double l, double r)
        {
            if (l.AlmostEqual(r)) return 0;
            return l > r ? 1 : -1;
        }

        public static bool AlmostEqual(this double l, double r)
        {
            if (l == r) return true;
            var epsilonK = (Math.Abs(l) + Math.Abs(r) + 10.0) * DblEpsilon;
            var f = l - r;
            return -epsilonK < f && epsilonK > f;
        }

        public static bool GreaterThanOrAlmostEqual(this NumberDisplay l, double r) { if (l == null || !l.Actual.HasValue) return false; return GreaterThanOrAlmostEqual(l.Actual.Value, r); }
        public static bool GreaterThanOrAlmostEqual(this NumberDisplay l, double? r) { if ((l == null || !l.Actual.HasValue) && !r.HasValue) return true; if (l == null || !l.Actual.HasValue || !r.HasValue) return false; return GreaterThanOrAlmostEqual(l.Actual.Value, r.Value); }
        public static bool GreaterThanOrAlmostEqual(this double l, double? r) { return GreaterThanOrAlmostEqual(l, r.GetValueOrDefault()); }
        public static bool GreaterThanOrAlmostEqual(this double? l, double r) { return GreaterThanOrAlmostEqual(l.GetValueOrDefault(), r); }

        public static bool GreaterThanOrAlmostEqual(this double l, double r)
        {
            return AlmostEqual(l, r) || l > r;
        }

        public static bool LessThanOrAlmostEqual(this NumberDisplay l, double r) { if (l == null || !l.Actual.HasValue) return false; return LessThanOrAlmostEqual(l.Actual.Value, r); }
        public static bool LessThanOrAlmostEqual(this NumberDisplay l, double? r) { if ((l == null || !l.Actual.HasValue) && !r.HasValue) return true; if (l == null || !l.Actual.HasValue || !r.HasValue) return false; return LessThanOrAlmostEqual(l.Actual.Value, r.Value); }
        public static bool LessThanOrAlmostEqual(this double l, double? r) { return LessThanOrAlmostEqual(l, r.GetValueOrDefault()); }
        public static bool LessThanOrAlmostEqual(this double? l, double r) { return LessThanOrAlmostEqual(l.GetValueOrDefault(), r); }

        public static bool LessThanOrAlmostEqual(this double l, double r)
        {
            return AlmostEqual(l, r) || l < r;
        }

        public static void Reformat(this NumberDisplay num, NumberFormatType format = NumberFormatType.None)
        {
            // Displays with no text or no format keep their current format.
            if (format == NumberFormatType.None || num == null || string.IsNullOrWhiteSpace(num.Display) || string.IsNullOrWhiteSpace(num.Format)) return;
            num.Format = ((decimal)num.ActualValue).CreateFormat(num.Format, format);
        }

        public static int GetFullDecimalCount(this double value)
        {
            return ((decimal)value).GetFullDecimalCount();
        }

        public static int GetFirstDecimalCount(this double value)
        {
            return ((decimal)value).GetFirstDecimalCount();
        }

        public static string GetFullFormatString(this double value)
        {
            return ((decimal)value).GetFullFormatString();
        }

        public static string GetFormatString(this double value)
        {
            return ((decimal)value).GetFormatString();
        }

        public static double RoundTo(this double value, int decimals)
        {
            return (double)((decimal)value).RoundTo(decimals);
        }

        public static double CeilingToNearest(this double value, double roundTo)
        {
            return (double)((decimal)value).CeilingToNearest((decimal)roundTo);
        }

        /// <summary>The FLV screens' default loads: rounded up to a whole step (see the decimal one).</summary>
        public static double RoundToNearestCeiling(this double value, double roundTo)
        {
            return (double)((decimal)value).RoundToNearestCeiling((decimal)roundTo);
        }

        public static double RoundToNearest(this double value, double roundTo)
        {
            return (double)((decimal)value).RoundToNearest((decimal)roundTo);
        }

        public static double RoundToMaxSignificantDigits(this double value)
        {
            return (double)((decimal)value).RoundToMaxSignificantDigits();
        }

        /// <summary>
        /// Cuts the value to the given number of fraction digits without rounding.
        /// </summary>
        public static double Truncate(this double value, int decimals)
        {
            return (double)((decimal)value).DecTruncate(decimals);
        }
    }
}
