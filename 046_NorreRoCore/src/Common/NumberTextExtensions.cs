using System.Globalization;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// Decimal counts and format strings of a number as it is written (the up-down controls and
    /// the range adorner work from the entered or printed text, so trailing zeros can count).
    /// </summary>
    public static class NumberTextExtensions
    {
        /// <summary>
        /// Decimals written in the text, trailing zeros included: "2.500" gives 3; text that is no
        /// number gives 0.
        /// </summary>
        public static int GetFullDecimalCountIncludingTrailingZeroes(this string text)
        {
            decimal value;
            // A parsed decimal keeps the scale it was written with.
            return TryParse(text, out value) ? (decimal.GetBits(value)[3] >> 16) & 0xFF : 0;
        }

        /// <summary>
        /// Decimals of the text, trailing zeros counted only when they are preserved, at most
        /// maxNumberOfDecimalDigits; null when the text is no number.
        /// </summary>
        public static int? GetFullDecimalCount(this string text, bool preserveNotSignificantZero, int? maxNumberOfDecimalDigits)
        {
            decimal value;
            if (!TryParse(text, out value))
                return null;
            var count = preserveNotSignificantZero ? text.GetFullDecimalCountIncludingTrailingZeroes() : value.GetFullDecimalCount();
            return maxNumberOfDecimalDigits != null && count > maxNumberOfDecimalDigits ? maxNumberOfDecimalDigits : count;
        }

        /// <summary>
        /// The format string that shows the text's decimals (see GetFullDecimalCount), e.g. "F2".
        /// </summary>
        public static string GetFullFormatString(this string text, bool preserveNotSignificantZero = false, int? maxNumberOfDecimalDigits = null)
        {
            return string.Format("{1}{0}", text.GetFullDecimalCount(preserveNotSignificantZero, maxNumberOfDecimalDigits) ?? 0, PRIRONOR.Certificates.Common.Utils.Extensions.NumberFormatBase);
        }

        private static bool TryParse(string text, out decimal value)
        {
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
        }
    }
}
