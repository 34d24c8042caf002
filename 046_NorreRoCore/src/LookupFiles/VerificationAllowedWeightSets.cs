using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// The weight classes that may verify an instrument (OIML R 76: the error of the standard weights
    /// is at most a third of the instrument's maximum permissible error for the applied load). The
    /// weights' error is that of OIML R 111 for the pieces that make up the load; the instrument's is
    /// that of its accuracy class at verification.
    /// </summary>
    public static class VerificationAllowedWeightSets
    {
        private static readonly string[] Classes = { "E1", "E2", "F1", "F2", "M1", "M2", "M3" };

        // OIML R 111 maximum permissible errors in mg per nominal value in g (null: the class has no
        // such piece), columns in the order of Classes.
        private static readonly (double Nominal, double?[] Mpe)[] WeightErrors =
        {
            (5000000, new double?[] { null, null, 25000, 80000, 250000, 800000, 2500000 }),
            (2000000, new double?[] { null, null, 10000, 30000, 100000, 300000, 1000000 }),
            (1000000, new double?[] { null, 1600, 5000, 16000, 50000, 160000, 500000 }),
            (500000, new double?[] { null, 800, 2500, 8000, 25000, 80000, 250000 }),
            (200000, new double?[] { null, 300, 1000, 3000, 10000, 30000, 100000 }),
            (100000, new double?[] { null, 160, 500, 1600, 5000, 16000, 50000 }),
            (50000, new double?[] { 25, 80, 250, 800, 2500, 8000, 25000 }),
            (20000, new double?[] { 10, 30, 100, 300, 1000, 3000, 10000 }),
            (10000, new double?[] { 5, 16, 50, 160, 500, 1600, 5000 }),
            (5000, new double?[] { 2.5, 8, 25, 80, 250, 800, 2500 }),
            (2000, new double?[] { 1, 3, 10, 30, 100, 300, 1000 }),
            (1000, new double?[] { 0.5, 1.6, 5, 16, 50, 160, 500 }),
            (500, new double?[] { 0.25, 0.8, 2.5, 8, 25, 80, 250 }),
            (200, new double?[] { 0.1, 0.3, 1, 3, 10, 30, 100 }),
            (100, new double?[] { 0.05, 0.16, 0.5, 1.6, 5, 16, 50 }),
            (50, new double?[] { 0.03, 0.1, 0.3, 1, 3, 10, 30 }),
            (20, new double?[] { 0.025, 0.08, 0.25, 0.8, 2.5, 8, 25 }),
            (10, new double?[] { 0.02, 0.06, 0.2, 0.6, 2, 6, 20 }),
            (5, new double?[] { 0.016, 0.05, 0.16, 0.5, 1.6, 5, 16 }),
            (2, new double?[] { 0.012, 0.04, 0.12, 0.4, 1.2, 4, 12 }),
            (1, new double?[] { 0.01, 0.03, 0.1, 0.3, 1, 3, 10 }),
            (0.5, new double?[] { 0.008, 0.025, 0.08, 0.25, 0.8, 2.5, null }),
            (0.2, new double?[] { 0.006, 0.02, 0.06, 0.2, 0.6, 2, null }),
            (0.1, new double?[] { 0.005, 0.016, 0.05, 0.16, 0.5, 1.6, null }),
            (0.05, new double?[] { 0.004, 0.012, 0.04, 0.12, 0.4, null, null }),
            (0.02, new double?[] { 0.003, 0.01, 0.03, 0.1, 0.3, null, null }),
            (0.01, new double?[] { 0.003, 0.008, 0.025, 0.08, 0.25, null, null }),
            (0.005, new double?[] { 0.003, 0.006, 0.02, 0.06, 0.2, null, null }),
            (0.002, new double?[] { 0.003, 0.006, 0.02, 0.06, 0.2, null, null }),
            (0.001, new double?[] { 0.003, 0.006, 0.02, 0.06, 0.2, null, null }),
        };

        // OIML R 76 at verification: up to each bound (in verification intervals) the error limit is
        // 0.5 e, 1 e, then 1.5 e.
        private static readonly Dictionary<string, double[]> ClassBounds = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["I"] = new double[] { 50000, 200000 },
            ["II"] = new double[] { 5000, 20000 },
            ["III"] = new double[] { 500, 2000 },
            ["IIII"] = new double[] { 50, 200 },
        };

        /// <summary>
        /// The weight classes whose pieces for each load up to the capacity stay within a third of
        /// the instrument's error limit there. The limit is tightest at the top of each band, so the
        /// band tops below the capacity and the capacity itself are checked. An unknown accuracy class
        /// or no verification interval (<paramref name="nld"/> 0) allows none.
        /// </summary>
        public static IList<string> GetAllowedClasses(string deviceClass, double nld, double maxCapacity, string unitOfMeasure)
        {
            if (deviceClass == null || !ClassBounds.TryGetValue(deviceClass, out var bounds) || nld <= 0 || maxCapacity <= 0)
                return new List<string>();

            var e = new WeightUnitConversion().Convert(maxCapacity, unitOfMeasure, WeightUnit.Gram) / nld;
            var loads = bounds.Where(b => b < nld).Select(b => (Load: b * e, Limit: LimitAt(b, bounds)))
                .Concat(new[] { (Load: nld * e, Limit: LimitAt(nld, bounds)) }).ToList();

            return Classes.Where((c, i) => loads.All(x => WeightError(x.Load, i) <= x.Limit * e / 3)).ToList();
        }

        private static double LimitAt(double intervals, double[] bounds) =>
            intervals <= bounds[0] ? 0.5 : intervals <= bounds[1] ? 1.0 : 1.5;

        /// <summary>
        /// The error (in g) of the pieces of a class that make up the load, the largest first; a
        /// class with no piece for some part of the load cannot make it up.
        /// </summary>
        private static double WeightError(double grams, int classIndex)
        {
            var pieces = WeightErrors.Where(x => x.Mpe[classIndex].HasValue).ToList();
            double error = 0;
            var remaining = grams;
            foreach (var piece in pieces)
            {
                while (remaining >= piece.Nominal * (1 - 1e-9))
                {
                    error += piece.Mpe[classIndex].Value / 1000;
                    remaining -= piece.Nominal;
                }
            }

            // More than 1 mg (the smallest piece) is left over only when the class has no piece
            // small enough.
            return remaining > 0.001 ? double.PositiveInfinity : error;
        }
    }
}
