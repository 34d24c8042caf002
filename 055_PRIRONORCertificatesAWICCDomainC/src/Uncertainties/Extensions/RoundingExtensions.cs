using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Extensions
{
    internal static class RoundingExtensions
    {
        /// <summary>
        /// Rounds as a spreadsheet's ROUND does: halves away from zero, on the value's 15
        /// significant digits (so 2.675 gives 2.68), and a negative number of decimals rounds to
        /// tens, hundreds, ... (1234 with -2 gives 1200).
        /// </summary>
        public static double ExcelLikeRound(this double value, int decimals)
        {
            var exact = (decimal)value;
            if (decimals >= 0)
                return (double)Math.Round(exact, Math.Min(decimals, 28), MidpointRounding.AwayFromZero);

            var step = (decimal)Math.Pow(10, -decimals);
            return (double)(Math.Round(exact / step, MidpointRounding.AwayFromZero) * step);
        }
    }
}
