/*
 * Extracts one digit from a decimal value, at a position chosen by a helper.
 */
using PRIRONOR.Certificates.Shared;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions
{
    internal static class PrimitivesExtensions
    {
        public static int GetLastNonZeroDigit(this decimal value)
        {
            var position = value.GetLastSignificantNonZeroFractionalDigitPosition();
            var rounded  = value * (decimal)Math.Pow(10, position);
            // For example, -1.25 with position 2 scales to -125, and truncation plus Abs give 5.
            return (int)Math.Abs(Math.Truncate(rounded) % 10);
        }
    }
}
