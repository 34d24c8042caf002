using System.Globalization;

namespace PRIRONOR.Certificates.ACC.Calculations.Impl
{
    /// <summary>Decimals of a displayed number as written (the uncertainty's display sets the rounding of a result).</summary>
    internal static class DisplayTextExtensions
    {
        /// <summary>Decimals written in the text, trailing zeros included: "2.500" gives 3; text that is no number gives 0.</summary>
        public static int GetFullDecimalCountIncludingTrailingZeroes(this string text)
        {
            decimal value;
            // A parsed decimal keeps the scale it was written with.
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? (decimal.GetBits(value)[3] >> 16) & 0xFF : 0;
        }
    }
}
