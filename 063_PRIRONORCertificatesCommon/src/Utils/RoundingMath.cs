/*
 * Rounds doubles to a number of places under a chosen mode, and to a number of significant digits.
 * The two midpoint modes and their aliases go straight to Math.Round. The other modes scale the
 * value by a power of ten taken from tables that the static constructor fills, truncate it, and
 * for ZeroOrRoundUp step one unit away from zero when any fraction remains. The significant-digit
 * helpers scale the value into [0.1, 1), call Round and scale back.
 */
using System;
using System.Reflection;

namespace PRIRONOR.Certificates.Common.Utils
{
    public static class RoundingMath
    {
        /// <summary>
        /// Values of magnitude 10^16 or more skip the decimal path of Round and come back only
        /// converted.
        /// </summary>
        private static readonly decimal doubleRoundLimit;
        private static readonly decimal[] roundPower10Double;
        private static readonly decimal[] roundMinusPower10Double;
        private static readonly MethodInfo SplitFractionDouble;

        static RoundingMath()
        {
            doubleRoundLimit = new decimal(1e16);
            // Index k holds 10^k for k from 0 to 15, and the next table holds 10^-k at index k -
            // 1, so the truncating modes accept digits from -15 to 15; an index outside that range
            // throws IndexOutOfRangeException.
            roundPower10Double = new decimal[] { decimal.One, new decimal(10), new decimal(100), new decimal(1000), new decimal(10000), new decimal(100000), new decimal(1000000), new decimal(10000000), new decimal(100000000), new decimal(1000000000), new decimal(10000000000), new decimal(100000000000), new decimal(1000000000000), new decimal(10000000000000), new decimal(100000000000000), new decimal(1000000000000000) };
            roundMinusPower10Double = new decimal[] { new decimal(1, 0, 0, false, 1), new decimal(1, 0, 0, false, 2), new decimal(1, 0, 0, false, 3), new decimal(1, 0, 0, false, 4), new decimal(1, 0, 0, false, 5), new decimal(1, 0, 0, false, 6), new decimal(1, 0, 0, false, 7), new decimal(1, 0, 0, false, 8), new decimal(1, 0, 0, false, 9), new decimal(1, 0, 0, false, 10), new decimal(1, 0, 0, false, 11), new decimal(1, 0, 0, false, 12), new decimal(1, 0, 0, false, 13), new decimal(1, 0, 0, false, 14), new decimal(1, 0, 0, false, 15) };
            // Binds a non-public framework method by name; it returns null on runtimes without it,
            // and Round then takes the fraction itself.
            SplitFractionDouble = typeof(System.Math).GetMethod("SplitFractionDouble", BindingFlags.Static | BindingFlags.NonPublic, Type.DefaultBinder, new Type[] { typeof(double*) }, null);
        }

        /// <summary>
        /// Aliases share the value of their target, so Round treats them exactly as ToEven or
        /// AwayFromZero.
        /// </summary>
        public enum RoundingMode
        {
            AwayFromZero,
            ToEven,
            ZeroOrRoundUp,
            Scientific,
            Floor,
            StatisticalRandom,
            Round,
            /// <summary>
            /// The name that NorreRo.Common.Domain's rounding services give ToEven.
            /// </summary>
            Significant = ToEven,
            // The names other parts give the two midpoint modes.
            StatisticalManual = ToEven,
            FiveRoundUp = AwayFromZero,
            Official = AwayFromZero,
            Normal = AwayFromZero
        }


        [System.Security.SecuritySafeCritical]
        public unsafe static Double Round(Double value, int digits, RoundingMode mode)
        {
            // Math.Round on a double accepts only 0 to 15 digits, so negative digits work only
            // with the other modes.
            if (mode == RoundingMode.AwayFromZero)
            {
                return System.Math.Round(value, digits, MidpointRounding.AwayFromZero);
            }
            if (mode == RoundingMode.ToEven)
            {
                return System.Math.Round(value, digits, MidpointRounding.ToEven);
            }
            decimal d = ((Decimal)value);
            if (System.Math.Abs(d) < doubleRoundLimit)
            {
                // Negative digits scale down: 1234 with -2 becomes 12.34, is truncated to 12 and
                // divided by 0.01, giving 1200.
                decimal power10 = (digits < 0) ? roundMinusPower10Double[(System.Math.Abs(digits) - 1)] : roundPower10Double[digits];
                d *= power10;
                Double scaledValue = (Double)d;

                Object boxedScaledValue = Pointer.Box(&scaledValue, typeof(Double*));
                Double fraction = SplitFractionDouble != null ? (Double)SplitFractionDouble.Invoke(null, new Object[] { boxedScaledValue }) : scaledValue - System.Math.Truncate(scaledValue);
                // Truncate drops the fractional part toward zero.
                d = decimal.Truncate(d);
                // Only ZeroOrRoundUp uses the fraction, moving one unit away from zero: 2.341 with
                // 2 digits becomes 234.1, is truncated to 234 and raised to 235, giving 2.35, and
                // -2.341 gives -2.35. Scientific, Floor, StatisticalRandom and Round keep the
                // truncated value.
                if ((mode == RoundingMode.ZeroOrRoundUp) && System.Math.Abs(fraction) > 0.0)
                {
                    d += System.Math.Sign(fraction);
                }
                d /= power10;
            }
            return (double)d;
        }

        public static double TruncateToSignificantDigits(double d, int digits)
        {
            if (d == 0) return 0;
            decimal scale = (decimal)System.Math.Pow(10, System.Math.Floor(System.Math.Log10(System.Math.Abs(d))) + 1);
            // Rounds half to even instead of cutting: 1234.5 with 2 digits scales by 10^4 to
            // 0.12345, rounds to 0.12 and returns 1200. Zero is returned at once, because Log10 of
            // zero has no finite value.
            return (double)(scale * (decimal)Round((double)((decimal)d / scale), digits, RoundingMode.ToEven));
        }

        public static double RoundToSignificantDigits(double d, int digits, RoundingMode mode)
        {
            if (d == 0) return 0;
            decimal scale = (decimal)System.Math.Pow(10, System.Math.Floor(System.Math.Log10(System.Math.Abs(d))) + 1);
            // Uses the same scaling, with the chosen mode applied to the scaled value.
            double rnd = Round((double)((decimal)d / scale), digits, mode);
            return (double)(scale * (decimal)rnd);
        }

        public static double RoundToSignificantDigits(double d, int digits, RoundingMode mode, out int sigDigits)
        {
            sigDigits = 0;
            if (d == 0) return 0;
            decimal scale = (decimal)System.Math.Pow(10, System.Math.Floor(System.Math.Log10(System.Math.Abs(d))) + 1);
            double rnd = Round((double)((decimal)d / scale), digits, mode);
            // The place count of the scaled, rounded value, such as 2 for 0.12, reports how many
            // significant digits were kept.
            sigDigits = rnd.GetFullDecimalCount();
            return (double)(scale * (decimal)rnd);
        }
    }
}
