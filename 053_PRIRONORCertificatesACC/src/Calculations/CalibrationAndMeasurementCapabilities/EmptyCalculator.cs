using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities
{
    /// <summary>
    /// Implementation of <see cref="ICmcCalculator"/> interface.
    /// Returns the minimal decimal value.
    /// </summary>
    internal class EmptyCalculator : ICmcCalculator
    {
        /// <summary>
        /// Returns the minimal decimal value.
        /// </summary>
        /// <param name="cmcDefinition"><see cref="CalibrationAndMeasurementCapabilityContract"/> value.</param>
        /// <param name="testLoad">Test load value.</param>
        /// <returns><see cref="decimal.MinValue"/>.</returns>
        public decimal Calculate(CalibrationAndMeasurementCapabilityContract cmcDefinition, double testLoad) => decimal.MinValue;
    }
}
