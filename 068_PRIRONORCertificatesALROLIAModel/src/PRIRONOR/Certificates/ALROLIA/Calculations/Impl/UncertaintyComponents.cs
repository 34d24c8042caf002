using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.ALROLIA.Calculations.Impl
{
    /// <summary>
    /// The standard uncertainty components of a vehicle scale's calibration, as the other weighing
    /// modules compute them: eccentricity and readability as rectangular distributions of full width,
    /// the test weights from the maximum permissible error of their worst class, combined as a root
    /// sum of squares.
    /// </summary>
    public class UncertaintyComponents : IUncertaintyComponents
    {
        // Maximum permissible error of a weight class, relative to the nominal value.
        private static readonly Dictionary<string, double> RelativeClassErrors = new Dictionary<string, double>
        {
            { "E1", 5e-7 }, { "E2", 1.6e-6 }, { "F1", 5e-6 }, { "F2", 1.6e-5 },
            { "M1", 5e-5 }, { "M2", 1.6e-4 }, { "M3", 5e-4 }, { "NIST-F", 1e-4 },
        };

        public double GetUFromComponentResults(double uEcc, double uD, double uCal)
        {
            return Math.Sqrt(uEcc * uEcc + uD * uD + uCal * uCal);
        }

        /// <summary>The slope of the uncertainty over the largest load tested.</summary>
        public double GetCFromUMinAndUMaxAndLoad(double uMin, double uMax, double maxLinearityLoad)
        {
            return (uMax - uMin) / maxLinearityLoad;
        }

        /// <summary>The spread of the readings over √12 (no readings: no spread).</summary>
        public double GetEccentricityUncertainty(IList<double> readings)
        {
            return readings.Count == 0 ? 0 : Math.Abs(readings.Max() - readings.Min()) / Math.Sqrt(12);
        }

        public double GetReadabilityUncertainty(double readability)
        {
            return readability / Math.Sqrt(12);
        }

        /// <summary>The worst class's error at the nominal value over √3; a class not listed counts 0.</summary>
        public double GetUncertaintyOfTestWeights(IList<string> classNames, double nominalValue)
        {
            var errors = classNames.Select(x => RelativeClassErrors.TryGetValue(x ?? string.Empty, out var error) ? error * nominalValue : 0d).ToList();
            return errors.Count == 0 ? 0 : errors.Max() / Math.Sqrt(3);
        }
    }
}
