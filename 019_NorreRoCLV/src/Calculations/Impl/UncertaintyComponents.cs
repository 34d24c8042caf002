/*
 * Computes the individual uncertainty terms and combines them. Eccentricity and readability are
 * divided by √12 (≈3.464) and test weights by √3 (≈1.732). GetUFromComponentResults adds three
 * terms as the square root of their sum of squares, and GetCFromUMinAndUMaxAndLoad turns two such
 * results into a change per unit of load.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.CLV.Calculations.Impl {
    internal class UncertaintyComponents : IUncertaintyComponents{
        /// <summary>
        /// Returns the spread of the readings. Max and Min throw InvalidOperationException on an
        /// empty list.
        /// </summary>
        private static double GetAbsoluteValueOfDifferenceOfMaxAndMin(IList<double> readings) {
            return Math.Abs(readings.Max() - readings.Min());
        }

        /// <summary>
        /// Example: inputs 0.03, 0.04 and 0 give √(0.0009 + 0.0016) = 0.05.
        /// </summary>
        public double GetUFromComponentResults(double uEcc, double uD, double uCal) {
            return Math.Sqrt(Math.Pow(uEcc, 2) + Math.Pow(uD, 2) + Math.Pow(uCal, 2));
        }

        /// <summary>
        /// Example: readings {999.8, 1000.1, 1000.0} have a spread of 0.3, which gives 0.3 / 3.464
        /// ≈ 0.0866.
        /// </summary>
        public double GetEccentricityUncertainty(IList<double> readings) {
            return GetAbsoluteValueOfDifferenceOfMaxAndMin(readings)/Math.Sqrt(12);
        }

        /// <summary>
        /// Example: a readability of 0.1 gives 0.1 / 3.464 ≈ 0.0289.
        /// </summary>
        public double GetReadabilityUncertainty(double readability) {
            return readability/Math.Sqrt(12);
        }

        /// <summary>
        /// Takes the worst class in the set, then divides by sqrt(3). Example: {"F1","M1"} at 1000
        /// gives 0.05 / 1.732 = 0.0289 (OIML R 111: M1 5e-5 of the nominal value).
        /// </summary>
        public double GetUncertaintyOfTestWeights(IList<string> weightSetClasses, double nominalValue) {
            var uncertainty = new List<double>();
            
            foreach (var className in weightSetClasses) {
                switch (className) {
                    case "E1":
                        uncertainty.Add(nominalValue*5*Math.Pow(10, -7));
                        break;
                    case "E2":
                        uncertainty.Add(nominalValue*1.6*Math.Pow(10, -6));
                        break;
                    case "F1":
                        uncertainty.Add(nominalValue*5*Math.Pow(10, -6));
                        break;
                    case "F2":
                        uncertainty.Add(nominalValue*1.6*Math.Pow(10, -5));
                        break;
                    case "M1":
                        uncertainty.Add(nominalValue*5*Math.Pow(10, -5));
                        break;
                    case "M2":
                        uncertainty.Add(nominalValue*1.6*Math.Pow(10, -4));
                        break;
                    case "M3":
                        uncertainty.Add(nominalValue*5*Math.Pow(10, -4));
                        break;
                    case "NIST-F":
                        uncertainty.Add(nominalValue*1*Math.Pow(10, -4));
                        break;
                    default:
                        // Class names must match exactly, case included. Any other name adds 0, so
                        // a set made only of unknown classes yields 0.
                        uncertainty.Add(0);
                        break;
                }
            }

            // An empty weightSetClasses list leaves nothing for Max, which then throws
            // InvalidOperationException.
            return uncertainty.Max()/Math.Sqrt(3);
        }

        /// <summary>
        /// Example: uMin 0.01 and uMax 0.03 at load 500 give 4e-5. A load of 0 yields infinity or
        /// NaN rather than an exception, because this is double division.
        /// </summary>
        public double GetCFromUMinAndUMaxAndLoad(double uMin, double uMax, double maxLinearityLoad) {
            return (uMax - uMin)/maxLinearityLoad;
        }
    }
}
