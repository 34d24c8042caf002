using System.Collections.Generic;
using System.Linq;

namespace NorreRo.FLV.Calculations.Impl
{
    /// <summary>
    /// Standard uncertainties for each component, combined by root sum of squares.
    /// </summary>
    internal class UncertaintyComponents : IUncertaintyComponents
    {
        private static double GetAbsoluteValueOfDifferenceOfMaxAndMin(IList<double> readings)
        {
            // Empty readings throw InvalidOperationException from Max and Min.
            return System.Math.Abs(readings.Max() - readings.Min());
        }

        public double GetUFromComponentResults(double uEcc, double uD, double uCal)
        {
            // Example: 3, 4 and 0 combine to 5.
            return System.Math.Sqrt(System.Math.Pow(uEcc, 2) + System.Math.Pow(uD, 2) + System.Math.Pow(uCal, 2));
        }

        /// <summary>
        /// Returns uncertainty of eccentricity load test based on eccentricity readings
        /// </summary>
        public double GetEccentricityUncertainty(IList<double> readings)
        {
            // Treats the spread as a rectangular distribution. Example: readings 10 and 16 give 6
            // / 3.464 ≈ 1.732.
            return GetAbsoluteValueOfDifferenceOfMaxAndMin(readings) / System.Math.Sqrt(12); //\left|\max\left(E,\ E_{l},\ E_{r},\ E_{b},\ E_{f}\right)-\min\left(E,\ E_{l},\ E_{r},\ E_{b},\ E_{f}\right)\right|}{\sqrt{12}}
        }

        public double GetReadabilityUncertainty(double readability)
        {
            // Example: readability 1 gives about 0.2887.
            return readability / System.Math.Sqrt(12);
        }

        /// <summary>
        /// Returns uncertainty of weights based on:
        /// collection of weight classes that will be tested (note that more that one class over the same range may be used, for example in case of using weights to double capacity)
        /// nominal value of the test
        /// </summary>
        public double GetUncertaintyOfTestWeights(IList<string> weightSetClasses, double nominalValue)
        {
            // Each class gives a relative share of the nominal value; the largest across all given
            // classes is kept.
            List<double> temporaryResults = new List<double>();

            foreach (var weightClass in weightSetClasses)
            {
                double result;
                switch (weightClass)
                {
                    case "E1":
                        result = nominalValue * 5d * System.Math.Pow(10, -7);
                        break;
                    case "E2":
                        result = nominalValue * 1.6d * System.Math.Pow(10, -6);
                        break;
                    case "F1":
                        result = nominalValue * 5d * System.Math.Pow(10, -6);
                        break;
                    case "F2":
                        result = nominalValue * 1.6d * System.Math.Pow(10, -5);
                        break;
                    case "M1":
                        result = nominalValue * 5d * System.Math.Pow(10, -5);
                        break;
                    case "M2":
                        result = nominalValue * 1.6d * System.Math.Pow(10, -4);
                        break;
                    case "M3":
                        result = nominalValue * 5d * System.Math.Pow(10, -4);
                        break;
                    case "NIST-F":
                        result = nominalValue * 1d * System.Math.Pow(10, -4);
                        break;
                    // Unrecognised class names contribute 0, so a list of only unknown names
                    // yields 0.
                    default:
                        result = 0d;
                        break;
                }

                temporaryResults.Add(result);
            }

            // An empty class list throws here. Example: "M1" at 1000 gives 0.05 / 1.732 ≈ 0.02887 (OIML R 111: M1 5e-5).
            return temporaryResults.Max() / System.Math.Sqrt(3);
        }

        /// <summary>
        /// Gets combined relative uncertainty of the instrument's non-load-dependent measuring capability 
        /// </summary>
        public double GetCFromUMinAndUMaxAndLoad(double uMin, double uMax, double maxLinearityLoad)
        {
            // Example: uMin 2, uMax 5 and load 3000 give 0.001; a load of 0 gives infinity or NaN.
            return (uMax - uMin) / maxLinearityLoad;
        }
    }

}
