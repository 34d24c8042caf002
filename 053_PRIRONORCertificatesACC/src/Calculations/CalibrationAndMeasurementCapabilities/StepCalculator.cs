using System;
using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities
{
    /// <summary>
    /// Implementation of <see cref="ICmcCalculator"/> interface.
    /// Checks if required fields are not empty and returns final calculation value.
    /// </summary>
    internal class StepCalculator : ICmcCalculator
    {
        /// <summary>
        /// Checks if required fields are not empty and returns final calculation value.
        /// </summary>
        /// <param name="cmcDefinition">CMC contract value.</param>
        /// <param name="testLoad">Test load value.</param>
        /// <returns>Calculation value.</returns>
        public decimal Calculate(CalibrationAndMeasurementCapabilityContract cmcDefinition, double testLoad)
        {
            // Check if required fields are not empty.
            if (!cmcDefinition.StepValue.HasValue)
            {
                // Reached only if the dispatcher's step check is bypassed.
                throw new InvalidOperationException(string.Format("Step value cannot be empty (test load: {0})", testLoad));
            }

            // Constant across the band; the test load is not used.
            return cmcDefinition.StepValue.Value;
        }
    }
}
