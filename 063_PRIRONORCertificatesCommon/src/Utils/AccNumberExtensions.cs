using System;
using System.Linq;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// The double counterparts of the decimal rounding and format helpers, and the helpers on
    /// displayed numbers, that the ACC calculations call.
    /// </summary>
    public static partial class Extensions
    {
        public static int GetSignificantDigitsPlace(this double value, int sigFigs) => ((decimal)value).GetSignificantDigitsPlace(sigFigs);

        public static string GetSignificantDigitsFormatString(this double value, int sigFigs) => ((decimal)value).GetSignificantDigitsFormatString(sigFigs);

        public static double RoundToStrict(this double value, int decimals, int significantFigures) => (double)((decimal)value).RoundToStrict(decimals, significantFigures);

        public static double RoundUp(this double value, int digits) => (double)((decimal)value).RoundUp(digits);

        public static double RoundToProperNearest(this double value, double roundTo) => (double)((decimal)value).RoundToProperNearest((decimal)roundTo);

        public static int GetDecimalCountForPercentage(this double value) => ((decimal)value).GetDecimalCountForPercentage();

        public static string GetPercentFormatString(this double value) => ((decimal)value).GetPercentFormatString();

        public static string GetPercentFormatStringWithoutSpace(this double value, bool preserveLastZero, bool spaceGroupSeparator) =>
            ((decimal)value).GetPercentFormatStringWithoutSpace(preserveLastZero, spaceGroupSeparator);

        /// <summary>The percent format of the given significant digits, its integer part grouped when asked.</summary>
        public static string GetSignificantDigitsPercentFormatString(this double value, int digits, bool spaceGroupSeparator)
        {
            var format = ((decimal)value).GetSignificantDigitsPercentFormatString(digits);
            if (!spaceGroupSeparator) return format;
            var point = format.IndexOf('.');
            var decimals = point < 0 ? 0 : format.Length - point - 2;
            return ComposePercentageStringFormat(decimals.GetFormatStringForDecimals(true, true));
        }

        /// <summary>The number format with the given decimal places.</summary>
        public static string GetFormatStringByNumberOfDecimals(int decimals) => NumberFormatBase + Math.Max(decimals, 0);

        /// <summary>
        /// The significant figures of a displayed number: its digits from the first non-zero one on
        /// (trailing zeros count).
        /// </summary>
        public static int GetNumberOfSignificantFigures(string display)
        {
            if (string.IsNullOrWhiteSpace(display)) return 0;
            var digits = new string(display.Where(char.IsDigit).ToArray()).TrimStart('0');
            return digits.Length;
        }
    }
}
