/*
 * Computes a measurement uncertainty from eccentricity readings, weighing procedure readings, the
 * readability and the weight set classes used.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.ALROLIA.Calculations
{
    public interface IUncertaintyCalculations
    {
        Models.MeasurementUncertainty GetUncertainty(IList<double> eccentricityReadings, IList<double> weighingProcedureReadings, double readability, IList<string> weightSetClasses);
    }
}
