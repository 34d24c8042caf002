using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities
{
    /// <summary>
    /// Generates proper <see cref="ICmcCalculator"/> instance.
    /// </summary>
    public static class CalculatorDispatcher
    {
        /// <summary>
        /// Sets proper <see cref="ICmcCalculator"/> instance.
        /// </summary>
        /// <param name="cmcContract">CMC contract.</param>
        /// <returns><see cref="ICmcCalculator"/> instance.</returns>
        public static ICmcCalculator GetCalculator(CalibrationAndMeasurementCapabilityContract cmcContract)
        {
            // No CMC contract found for the given load.
            if (cmcContract == null)
            {
                // A null contract makes the CMC come out as decimal.MinValue rather than throwing,
                // so callers can tell "no limit" from a real value.
                return new EmptyCalculator();
            }

            // Step value is mandatory.
            if (cmcContract.StepValue.HasValue)
            {
                // Order matters: a step value wins even when linear or interpolation fields are
                // also filled, so reordering these checks changes which formula applies.
                return new StepCalculator();
            }

            // Intercept and/or slope value are mandatory.
            if (cmcContract.LinearInterceptValue.HasValue || cmcContract.LinearSlopeValue.HasValue)
            {
                // One of the two is enough; the linear calculator treats the missing one as zero.
                return new LinearCalculator();
            }

            // Interpolation values are mandatory.
            if (cmcContract.InterpolationValue1.HasValue || cmcContract.InterpolationValue2.HasValue)
            {
                return new LinearInterpolationCalculator();
            }

            // A contract with none of the value fields set is treated like a missing one.
            return new EmptyCalculator();
        }
    }
}
