/*
 * Declares the component calculations that UncertaintyCalculations combines: eccentricity,
 * readability and test-weight terms, their combination into one value, and a coefficient C derived
 * from two combined values and a load.
 */
using System.Collections.Generic;

namespace NorreRo.CLV.Calculations {
    public interface IUncertaintyComponents{
        double GetUFromComponentResults(double uEcc, double uD, double uCal);
        double GetCFromUMinAndUMaxAndLoad(double uMin, double uMax, double maxLinearityLoad);
        double GetEccentricityUncertainty(IList<double> readings);
        double GetReadabilityUncertainty(double readability);
        double GetUncertaintyOfTestWeights(IList<string> classNames, double nominalValue);
    }
}
