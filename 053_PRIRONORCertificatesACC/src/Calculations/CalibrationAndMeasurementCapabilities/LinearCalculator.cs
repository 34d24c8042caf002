using System;
using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities
{
    /// <summary>
    /// Implementation of <see cref="ICmcCalculator"/> interface.
    /// Checks if required fields are not empty and returns linear calculation.
    /// </summary>
    internal class LinearCalculator : ICmcCalculator
    {
        /// <summary>
        /// Checks if required fields are not empty and returns linear calculation.
        /// </summary>
        /// <param name="cmcDefinition"><see cref="CalibrationAndMeasurementCapabilityContract"/> value.</param>
        /// <param name="testLoad">Test load value.</param>
        /// <returns>Linear calculation.</returns>
        public decimal Calculate(CalibrationAndMeasurementCapabilityContract cmcDefinition, double testLoad)
        {
            // Check if required fields are not empty.
            if (cmcDefinition.LinearInterceptValue == null)
            {
                if (cmcDefinition.LinearSlopeValue == null)
                {
                    throw new InvalidOperationException(string.Format("Interception and Slope value cannot be empty (test load: {0})", testLoad));
                }
            }

            // A missing intercept or slope counts as zero. Example: intercept 0.1, slope 0.002,
            // load 50 gives 0.2.
            return cmcDefinition.LinearInterceptValue.GetValueOrDefault() + (decimal)testLoad * cmcDefinition.LinearSlopeValue.GetValueOrDefault();
        }
    }
}
