using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Processes.Impl
{
    /// <summary>
    /// Maximum permissible errors of test weights by accuracy class and nominal value, from the
    /// OIML R 111-1 table (metric weights of classes E1 to M3). The uncertainty allowed for a
    /// weight is a third of its MPE. Classes, nominals or weight systems outside the table are not
    /// available.
    /// </summary>
    public class WeightDetailsProcess : IWeightDetailsProcess
    {
        private static readonly string[] Classes = { "E1", "E2", "F1", "F2", "M1", "M1-2", "M2", "M2-3", "M3" };

        // nominal in grams, then the MPE in milligrams per class in the order above (null: not defined)
        private static readonly (double Nominal, double?[] Mpe)[] Table =
        {
            (5000000, new double?[] { null, null, 25000, 80000, 250000, 500000, 800000, 1600000, 2500000 }),
            (2000000, new double?[] { null, null, 10000, 30000, 100000, 200000, 300000, 600000, 1000000 }),
            (1000000, new double?[] { null, 1600, 5000, 16000, 50000, 100000, 160000, 300000, 500000 }),
            (500000, new double?[] { null, 800, 2500, 8000, 25000, 50000, 80000, 160000, 250000 }),
            (200000, new double?[] { null, 300, 1000, 3000, 10000, 20000, 30000, 60000, 100000 }),
            (100000, new double?[] { null, 160, 500, 1600, 5000, 10000, 16000, 30000, 50000 }),
            (50000, new double?[] { 25, 80, 250, 800, 2500, 5000, 8000, 16000, 25000 }),
            (20000, new double?[] { 10, 30, 100, 300, 1000, null, 3000, null, 10000 }),
            (10000, new double?[] { 5, 16, 50, 160, 500, null, 1600, null, 5000 }),
            (5000, new double?[] { 2.5, 8, 25, 80, 250, null, 800, null, 2500 }),
            (2000, new double?[] { 1, 3, 10, 30, 100, null, 300, null, 1000 }),
            (1000, new double?[] { 0.5, 1.6, 5, 16, 50, null, 160, null, 500 }),
            (500, new double?[] { 0.25, 0.8, 2.5, 8, 25, null, 80, null, 250 }),
            (200, new double?[] { 0.1, 0.3, 1, 3, 10, null, 30, null, 100 }),
            (100, new double?[] { 0.05, 0.16, 0.5, 1.6, 5, null, 16, null, 50 }),
            (50, new double?[] { 0.03, 0.1, 0.3, 1, 3, null, 10, null, 30 }),
            (20, new double?[] { 0.025, 0.08, 0.25, 0.8, 2.5, null, 8, null, 25 }),
            (10, new double?[] { 0.02, 0.06, 0.2, 0.6, 2, null, 6, null, 20 }),
            (5, new double?[] { 0.016, 0.05, 0.16, 0.5, 1.6, null, 5, null, 16 }),
            (2, new double?[] { 0.012, 0.04, 0.12, 0.4, 1.2, null, 4, null, 12 }),
            (1, new double?[] { 0.01, 0.03, 0.1, 0.3, 1, null, 3, null, 10 }),
            (0.5, new double?[] { 0.008, 0.025, 0.08, 0.25, 0.8, null, 2.5, null, null }),
            (0.2, new double?[] { 0.006, 0.02, 0.06, 0.2, 0.6, null, 2, null, null }),
            (0.1, new double?[] { 0.005, 0.016, 0.05, 0.16, 0.5, null, 1.6, null, null }),
            (0.05, new double?[] { 0.004, 0.012, 0.04, 0.12, 0.4, null, null, null, null }),
            (0.02, new double?[] { 0.003, 0.01, 0.03, 0.1, 0.3, null, null, null, null }),
            (0.01, new double?[] { 0.003, 0.008, 0.025, 0.08, 0.25, null, null, null, null }),
            (0.005, new double?[] { 0.003, 0.006, 0.02, 0.06, 0.2, null, null, null, null }),
            (0.002, new double?[] { 0.003, 0.006, 0.02, 0.06, 0.2, null, null, null, null }),
            (0.001, new double?[] { 0.003, 0.006, 0.02, 0.06, 0.2, null, null, null, null }),
        };

        public bool IsWeightAvailable(string className, double nominal, string weightSystem)
        {
            return GetMpeInMilligrams(className, nominal, weightSystem).HasValue;
        }

        /// <summary>The MPE and the allowed uncertainty (a third of it) in grams; null when not available.</summary>
        public Tuple<double, double, string> GetToleranceAndUncertaintyInGrams(string className, double nominal, string weightSystem)
        {
            var mpe = GetMpeInMilligrams(className, nominal, weightSystem);
            if (!mpe.HasValue) return null;
            var mpeInGrams = mpe.Value / 1000;
            return Tuple.Create(mpeInGrams, mpeInGrams / 3, WeightUnit.Gram.GetStringValue());
        }

        public double GetClassAndWeightMpeInGrams(string className, double nominal, string weightSystem)
        {
            var mpe = GetMpeInMilligrams(className, nominal, weightSystem);
            if (!mpe.HasValue)
            {
                throw new ArgumentOutOfRangeException(nameof(nominal), nominal,
                    $"No {weightSystem} weight of class {className} with this nominal value");
            }
            return mpe.Value / 1000;
        }

        /// <summary>
        /// The nominal values of the class, largest first: in grams, the unit they are marked in,
        /// the value in that unit and the marking text ("500 mg").
        /// </summary>
        public IList<Tuple<double, string, double, string>> GetNominalsInGrams(string className, string weightSystem)
        {
            var classIndex = GetClassIndex(className, weightSystem);
            if (classIndex < 0) return new List<Tuple<double, string, double, string>>();
            return Table.Where(row => row.Mpe[classIndex].HasValue)
                .Select(row =>
                {
                    var unit = MarkingUnit(row.Nominal);
                    var value = UnitConversionInstance.WeightConverter.Convert(row.Nominal, WeightUnit.Gram, unit);
                    var unitText = unit.GetStringValue();
                    return Tuple.Create(row.Nominal, unitText, value, $"{value:0.###} {unitText}");
                })
                .ToList();
        }

        /// <summary>
        /// The unit one step finer than the given one (kg gives g, g gives mg, lb gives oz). An
        /// imperial unit gives, when asked, the metric unit one step finer than the one the nominal
        /// is marked in.
        /// </summary>
        public string GetOneUnitOfMeasureFiner(string unitOfMeasure, bool changeImpertialToMetric, double nominalInGrams)
        {
            var unit = (unitOfMeasure ?? string.Empty).ToEnumByStringValue<WeightUnit>();
            if (!unit.HasValue) throw new ArgumentOutOfRangeException(nameof(unitOfMeasure), unitOfMeasure, "Unknown weight unit");
            if (UnitConversionInstance.WeightConverter.IsImperial(unitOfMeasure))
            {
                if (changeImpertialToMetric) return Finer(MarkingUnit(nominalInGrams)).GetStringValue();
                return (unit == WeightUnit.Pound ? WeightUnit.Ounce : unit.Value).GetStringValue();
            }
            return Finer(unit.Value).GetStringValue();
        }

        private static WeightUnit Finer(WeightUnit unit) => unit == WeightUnit.NanoGram ? unit : unit - 1;

        private static WeightUnit MarkingUnit(double nominalInGrams) =>
            nominalInGrams >= 1000 ? WeightUnit.KilloGram : nominalInGrams >= 1 ? WeightUnit.Gram : WeightUnit.MilliGram;

        private static double? GetMpeInMilligrams(string className, double nominal, string weightSystem)
        {
            var classIndex = GetClassIndex(className, weightSystem);
            if (classIndex < 0) return null;
            var row = Table.FirstOrDefault(r => r.Nominal.AlmostEqual(nominal));
            return row.Mpe?[classIndex];
        }

        private static int GetClassIndex(string className, string weightSystem)
        {
            if (!string.Equals(weightSystem, WeightSystem.Metric.ToString(), StringComparison.OrdinalIgnoreCase)) return -1;
            var name = (className ?? string.Empty).Trim().ToUpperInvariant().Replace('–', '-');
            return Array.IndexOf(Classes, name);
        }
    }
}
