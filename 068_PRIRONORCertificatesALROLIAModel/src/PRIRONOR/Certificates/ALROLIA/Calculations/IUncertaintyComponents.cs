/*
 * Supplies the parts of an uncertainty: eccentricity, readability and test-weight terms, the
 * combination of three component results, and a value from minimum and maximum uncertainty at a
 * load.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.ALROLIA.Calculations
{
    public interface IUncertaintyComponents
    {
        double GetUFromComponentResults(double uEcc, double uD, double uCal);
        double GetCFromUMinAndUMaxAndLoad(double uMin, double uMax, double maxLinearityLoad);
        double GetEccentricityUncertainty(IList<double> readings);
        double GetReadabilityUncertainty(double readability);
        double GetUncertaintyOfTestWeights(IList<string> classNames, double nominalValue);
    }
}
