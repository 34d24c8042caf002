/*
 * Declares the separate uncertainty components and how they combine. Eccentricity comes from
 * readings, readability from the readability value, and test weight uncertainty from the weight
 * classes and a nominal value. A coefficient comes from minimum and maximum uncertainty over a
 * load, and one call combines the three results.
 */
namespace PRIRONOR.Certificates.VSC.Calculations
{
    public interface IUncertaintyComponents
    {
        double GetUFromComponentResults(double uEcc, double uD, double uCal);
        double GetCFromUMinAndUMaxAndLoad(double uMin, double uMax, double maxLinearityLoad);
        double GetEccentricityUncertainty(System.Collections.Generic.IList<double> readings);
        double GetReadabilityUncertainty(double readability);
        double GetUncertaintyOfTestWeights(System.Collections.Generic.IList<string> classNames, double nominalValue);
    }
}
