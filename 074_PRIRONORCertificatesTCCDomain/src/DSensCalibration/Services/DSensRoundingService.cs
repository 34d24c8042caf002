/*
 * Gives DSens calibration code one named method for each quantity it rounds. Each method forwards
 * the value to the shared IRoundingService along with a fixed key string. The mean and measurement
 * methods also pass a DSensRoundingConfig through the service's overload that takes a context. No
 * rounding is done in this class; each method returns whatever the shared service produces for its
 * key.
 */
using System;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services
{
    public class DSensRoundingService : IDSensRoundingService
    {
        /// <summary>
        /// Shared rounding service that every method delegates to.
        /// </summary>
        private readonly IRoundingService _roundingService;

        public DSensRoundingService(IRoundingService roundingService)
        {
            // Rejecting a null service in the constructor means no forwarding method can fail
            // later on a null field.
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        /// <summary>
        /// The key string is all that identifies the rounding to apply, so each key must be spelled
        /// exactly as the shared service expects.
        /// </summary>
        public RangedNumeric RoundPolarizationGainAndOffsetTestResultValue(decimal value) => _roundingService.RoundValue(value, "DSens-PolarizationGainAndOffsetTestResult");

        public RangedNumeric RoundMeasurementGainAndOffsetTestResultValue(decimal value) => _roundingService.RoundValue(value, "DSens-MeasurementGainAndOffsetTestResult");

        public RangedNumeric RoundMeasurementTestResultValue(decimal value) => _roundingService.RoundValue(value, "DSens-MeasurementTestResult");

        public RangedNumeric RoundCombinedUncertaintyValue(decimal value) => _roundingService.RoundValue(value, "DSens-CombinedUncertainty");

        public RangedNumeric RoundRandomErrorValue(decimal value) => _roundingService.RoundValue(value, "DSens-RandomErrorValue");

        /// <summary>
        /// Passes ctx through unchanged together with the key, because this quantity's rounding
        /// needs the polarization and unit.
        /// </summary>
        public RangedNumeric RoundMeanValue(decimal value, DSensRoundingConfig ctx) => _roundingService.RoundValue(value, ctx, "DSens-MeanValue");

        public RangedNumeric RoundCurrentDmmValue(decimal value)=> _roundingService.RoundValue(value, "DSens-CurrentDMMValue");

        /// <summary>
        /// Like the mean value, this takes the context overload, with its own key.
        /// </summary>
        public RangedNumeric RoundMeasurementValue(decimal value, DSensRoundingConfig ctx) => 
            _roundingService.RoundValue(value, ctx, "DSens-Measurement-Rounding-Rule");
    }
}
