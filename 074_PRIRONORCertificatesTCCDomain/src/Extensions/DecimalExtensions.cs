/*
 * Cuts a decimal to a given count of significant figures by truncating rather than rounding, and
 * reports how many decimal places that cut leaves. The public method then rounds the input to that
 * many places and cuts it again.
 */
using System;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;

namespace PRIRONOR.Certificates.TCC.Domain.Extensions
{
    internal static class DecimalExtensions
    {
        public static decimal TruncateToSignificantDigitsWithRounding(this decimal number, out int precision, int significantFigures = 2)
        {
            precision = 0;
            // Zero has no magnitude to take a logarithm of, so it returns early with precision 0.
            if (number == 0) return 0;

            var siginificantDigits = GetSingificantDigits(number, significantFigures);

            // Reads the scale byte (bits 16 to 23 of the flags element) of the first cut; for
            // 0.01234 with two figures the step is 0.001 and the cut is 0.012, so precision is 3.
            precision = BitConverter.GetBytes(decimal.GetBits(siginificantDigits)[3])[2];

            // The second pass uses the same number of figures as the first.
            return GetSingificantDigits(number.RoundToPrecision(precision), significantFigures);
        }

        private static decimal GetSingificantDigits(decimal number, int significantFigures = 2)
        {
            // The step is ten to the power of the leading digit's position minus the figures
            // wanted. For 1234.5 and two figures, floor(log10) is 3, so the step is
            // 10^(3+1-2)=100; 12.345 truncates to 12, giving 1200. Truncate moves toward zero, so
            // negative numbers are cut the same way.
            var rightSideSignificantFigure = (decimal)Math.Pow(10, Math.Floor(Math.Log10((double)Math.Abs(number))) + 1 - significantFigures);
            return rightSideSignificantFigure * Math.Truncate(number / rightSideSignificantFigure);
        }
    }
}
