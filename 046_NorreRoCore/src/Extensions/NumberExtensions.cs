/*
 * Rounds doubles and decimals to a given number of decimal places using Math.Round's default
 * round-to-even mode, so 2.5 gives 2.
 */
namespace NorreRo.Core.Extensions
{
    using System;

    public static class NumberExtensions
    {
        public static double Round(this double value, int precision)
        {
            return Math.Round(value, precision);
        }

        public static decimal Round(this decimal value, int precision)
        {
            return Math.Round(value, precision);
        }
    }
}
