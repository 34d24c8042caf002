/*
 * Contract for building a MeasurementUncertainty from eccentricity and error-of-indication
 * readings, readability and test weight classes.
 */
using PRIRONOR.Certificates.FLV.Models;
using System.Collections.Generic;

namespace NorreRo.FLV.Calculations
{
    public interface IUncertaintyCalculations
    {
        MeasurementUncertainty GetUncertainty(IList<double> eccentricityReadings, IList<double> errorOfIndicationReadings,
            double readability, IList<string> weightSetClasses);
    }
}
