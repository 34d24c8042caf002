using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// The weight classes that may verify an instrument (OIML R 76: the error of the standard weights
    /// is at most a third of the instrument's maximum permissible error for the applied load). The
    /// weights' error is that of OIML R 111 (the weight details process) for the pieces that make up
    /// the load; the instrument's is that of its accuracy class at verification.
    /// </summary>
    public static class VerificationAllowedWeightSets
    {
        // The classes of OIML R 111, finest first.
        private static readonly string[] Classes = { "E1", "E2", "F1", "F2", "M1", "M1-2", "M2", "M2-3", "M3" };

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

            var weights = Proxy.Current.Get<IWeightDetailsProcess>();
            return Classes.Where(c => loads.All(x => WeightError(weights, c, x.Load).LessThanOrAlmostEqual(x.Limit * e / 3))).ToList();
        }

        private static double LimitAt(double intervals, double[] bounds) =>
            intervals <= bounds[0] ? 0.5 : intervals <= bounds[1] ? 1.0 : 1.5;

        /// <summary>
        /// The error (in g) of the pieces of a class that make up the load, the largest first; a
        /// class with no piece for some part of the load (more than 1 mg left over) cannot make it up.
        /// </summary>
        private static double WeightError(IWeightDetailsProcess weights, string weightClass, double grams)
        {
            var system = WeightSystem.Metric.ToString();
            double error = 0;
            var remaining = grams;
            foreach (var nominal in weights.GetNominalsInGrams(weightClass, system).Select(x => x.Item1))
            {
                while (remaining >= nominal * (1 - 1e-9))
                {
                    error += weights.GetClassAndWeightMpeInGrams(weightClass, nominal, system);
                    remaining -= nominal;
                }
            }

            return remaining > 0.001 ? double.PositiveInfinity : error;
        }
    }
}
