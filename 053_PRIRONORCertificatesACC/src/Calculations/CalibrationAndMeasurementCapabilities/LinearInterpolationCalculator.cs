using System;
using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities
{
    /// <summary>
    /// Implementation of <see cref="ICmcCalculator"/> interface.
    /// Checks if required fields are not empty and returns linear interpolation calculation.
    /// </summary>
    internal class LinearInterpolationCalculator : ICmcCalculator
    {
        /// <summary>
        /// Checks if required fields are not empty and returns linear interpolation calculation.
        /// </summary>
        /// <param name="cmcDefinition"><see cref="CalibrationAndMeasurementCapabilityContract"/> value.</param>
        /// <param name="testLoad">Test load value.</param>
        /// <returns>Linear interpolation calculation.</returns>
        public decimal Calculate(CalibrationAndMeasurementCapabilityContract cmcDefinition, double testLoad)
        {
            // Test load less than is not defined.
            if (!cmcDefinition.TestLoadLessThanOrEqualValue.HasValue)
            {
                // The upper bound is the divisor's end point, so it is required; a band whose
                // bounds are equal would divide by zero.
                throw new InvalidOperationException(string.Format("Test load {0} cannot be empty (test load: {1})", "TestLoadLessThanOrEqualValue", testLoad));
            }

            // Interpolation values are not defined.
            if (!cmcDefinition.InterpolationValue1.HasValue)
            {
                if (!cmcDefinition.InterpolationValue2.HasValue)
                {
                    // One missing end value counts as zero.
                    throw new InvalidOperationException(string.Format("Value1 and Value2 cannot be empty (test load: {0})", testLoad));
                }
            }

            // Straight line from Value1 at the lower bound to Value2 at the upper. Example: band
            // 0–100, values 1 and 3, load 50 gives 2.
            return cmcDefinition.InterpolationValue1.GetValueOrDefault()
                   + (((decimal)testLoad - cmcDefinition.TestLoadMoreThanValue)
                      * (cmcDefinition.InterpolationValue2.GetValueOrDefault() - cmcDefinition.InterpolationValue1.GetValueOrDefault())
                      / (cmcDefinition.TestLoadLessThanOrEqualValue.Value - cmcDefinition.TestLoadMoreThanValue));
        }
    }
}
