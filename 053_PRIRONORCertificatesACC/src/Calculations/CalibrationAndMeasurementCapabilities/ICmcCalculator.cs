using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities
{
    /// <summary>
    /// Calculates CMC value for a test load.
    /// </summary>
    public interface ICmcCalculator
    {
        /// <summary>
        /// Calculates CMC value.
        /// </summary>
        /// <param name="cmcDefinition"><see cref="CalibrationAndMeasurementCapabilityContract"/> value.</param>
        /// <param name="testLoad">Test load value.</param>
        /// <returns>Calculated value.</returns>
        decimal Calculate(CalibrationAndMeasurementCapabilityContract cmcDefinition, double testLoad);
    }
}
