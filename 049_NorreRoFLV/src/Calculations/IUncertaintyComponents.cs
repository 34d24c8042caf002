using System.Collections.Generic;

namespace NorreRo.FLV.Calculations
{
    /// <summary>
    /// Individual uncertainty terms and their combination, used by the uncertainty calculation.
    /// </summary>
    public interface IUncertaintyComponents
    {
        double GetUFromComponentResults(double uEcc, double uD, double uCal);

        /// <summary>
        /// Gets combined relative uncertainty of the instrument's non-load-dependent measuring capability 
        /// </summary>
        double GetCFromUMinAndUMaxAndLoad(double uMin, double uMax, double maxLinearityLoad);

        /// <summary>
        /// Returns uncertainty of eccentricity load test based on eccentricity readings
        /// </summary>
        double GetEccentricityUncertainty(IList<double> readings);

        /// <summary>
        /// Treats readability as a rectangular distribution over one division.
        /// </summary>
        double GetReadabilityUncertainty(double readability);

        /// <summary>
        /// Returns uncertainty of weights based on:
        /// collection of weight classes that will be tested (note that more that one class over the same range may be used, for example in case of using weights to double capacity)
        /// nominal value of the test
        /// </summary>
        double GetUncertaintyOfTestWeights(IList<string> classNames, double nominalValue);
    }
}
