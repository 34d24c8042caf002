using System;

namespace PRIRONOR.Certificates.Common.Processes.Impl
{
    /// <summary>
    /// Coverage factor k for the effective degrees of freedom: the Student t quantile whose
    /// two-sided coverage equals that of k = 2 for a normal distribution (95.45 %), as in EA-4/02.
    /// Infinite degrees of freedom give 2; fewer than one degree is taken as one.
    /// </summary>
    public class DegreeOfFreedomKFactorProcess : IDegreeOfFreedomKFactorProcess
    {
        // P(|Z| <= 2) for a standard normal Z
        private const double Coverage = 0.954499736103642;

        public double GetKFactor(double flooredVEff)
        {
            if (double.IsNaN(flooredVEff)) throw new ArgumentOutOfRangeException(nameof(flooredVEff));
            if (double.IsPositiveInfinity(flooredVEff) || flooredVEff > 1e7) return 2.0;
            var v = Math.Max(1.0, Math.Floor(flooredVEff));

            // Two-sided coverage of t grows with t; bisection to 1e-12.
            double low = 2.0, high = 1000.0;
            while (high - low > 1e-12)
            {
                var mid = (low + high) / 2;
                if (TwoSidedCoverage(mid, v) < Coverage) low = mid; else high = mid;
            }
            return Math.Round((low + high) / 2, 6);
        }

        /// <summary>P(|T| &lt;= t) for Student's t with v degrees of freedom.</summary>
        private static double TwoSidedCoverage(double t, double v)
        {
            return 1.0 - RegularizedIncompleteBeta(v / (v + t * t), v / 2, 0.5);
        }

        private static double RegularizedIncompleteBeta(double x, double a, double b)
        {
            if (x <= 0) return 0;
            if (x >= 1) return 1;
            var front = Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) + a * Math.Log(x) + b * Math.Log(1 - x));
            // The continued fraction converges fast below the mean; above it the symmetry is used.
            if (x < (a + 1) / (a + b + 2)) return front * BetaContinuedFraction(x, a, b) / a;
            return 1 - front * BetaContinuedFraction(1 - x, b, a) / b;
        }

        // Lentz's method for the continued fraction of the incomplete beta function.
        private static double BetaContinuedFraction(double x, double a, double b)
        {
            const double tiny = 1e-300;
            double c = 1, d = 1 - (a + b) * x / (a + 1);
            if (Math.Abs(d) < tiny) d = tiny;
            d = 1 / d;
            var h = d;
            for (var m = 1; m <= 300; m++)
            {
                var m2 = 2 * m;
                var aa = m * (b - m) * x / ((a + m2 - 1) * (a + m2));
                d = 1 + aa * d; if (Math.Abs(d) < tiny) d = tiny;
                c = 1 + aa / c; if (Math.Abs(c) < tiny) c = tiny;
                d = 1 / d; h *= d * c;
                aa = -(a + m) * (a + b + m) * x / ((a + m2) * (a + m2 + 1));
                d = 1 + aa * d; if (Math.Abs(d) < tiny) d = tiny;
                c = 1 + aa / c; if (Math.Abs(c) < tiny) c = tiny;
                d = 1 / d;
                var delta = d * c;
                h *= delta;
                if (Math.Abs(delta - 1) < 1e-15) break;
            }
            return h;
        }

        // Lanczos approximation (g = 7, n = 9).
        private static double LogGamma(double z)
        {
            double[] coefficients =
            {
                0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313,
                -176.61502916214059, 12.507343278686905, -0.13857109526572012,
                9.9843695780195716e-6, 1.5056327351493116e-7
            };
            if (z < 0.5) return Math.Log(Math.PI / Math.Abs(Math.Sin(Math.PI * z))) - LogGamma(1 - z);
            z -= 1;
            var sum = coefficients[0];
            for (var i = 1; i < coefficients.Length; i++) sum += coefficients[i] / (z + i);
            var t = z + 7.5;
            return 0.5 * Math.Log(2 * Math.PI) + (z + 0.5) * Math.Log(t) - t + Math.Log(sum);
        }
    }
}
