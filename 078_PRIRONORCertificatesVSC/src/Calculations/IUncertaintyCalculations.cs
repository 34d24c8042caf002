/*
 * Declares the single entry point that turns eccentricity readings, error-of-indication readings,
 * the readability and the weight set classes into one measurement uncertainty result.
 */
namespace PRIRONOR.Certificates.VSC.Calculations
{
    public interface IUncertaintyCalculations
    {
        PRIRONOR.Certificates.VSC.Models.MeasurementUncertainty GetUncertainty(System.Collections.Generic.IList<double> eccentricityReadings, System.Collections.Generic.IList<double> errorOfIndicationReadings, double readability, System.Collections.Generic.IList<string> weightSetClasses);
    }
}
