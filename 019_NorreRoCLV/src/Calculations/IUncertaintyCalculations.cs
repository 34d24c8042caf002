/*
 * Declares one operation that turns eccentricity and error-of-indication readings, readability and
 * weight classes into a MeasurementUncertainty.
 */
using System.Collections.Generic;
using NorreRo.CLV.Models;

namespace NorreRo.CLV.Calculations {
    public interface IUncertaintyCalculations{
        MeasurementUncertainty GetUncertainty(IList<double> eccentricityReadings, IList<double> errorOfIndicationReadings, double readability, IList<string> weightSetClasses);
    }
}
