/*
 * Rounds an eccentricity indication to the readability of the weighing range it falls in. It
 * returns the result together with up and down step sizes, the range id and editing bounds. An
 * explicit range id in the parameters takes precedence. Otherwise the range is found from the
 * measured load, falling back to the coarsest range by capacity. The bounds run from minus 5% to
 * plus 105% of maximum capacity.
 */
namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Device;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using System;

    /// <summary>
    /// Provides rule for rounding the eccentricity indication value
    /// </summary>
    public class EccentricityIndicationsRule : IRoundingRule<TaredIndicationParams>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="EccentricityIndicationsRule" /> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information internetface</param>
        public EccentricityIndicationsRule(IDeviceInfoProvider deviceInfoProvider)
        {
            this._deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        /// <summary>
        /// Round the value "value"
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="ctxParam">Optional test load to be processed together with the value</param>
        /// <returns>Rounded value</returns>
        public RangedNumeric RoundValue(decimal value, TaredIndicationParams ctxParam)
        {
            // The parameters are required because they carry both the tare and the optional range
            // id.
            if (ctxParam == null)
            {
                throw new ArgumentNullException(nameof(ctxParam));
            }

            // Tare is added only on tared instruments and only when one is given, so the range is
            // chosen by gross load; e.g. indication 40 with tare 60 looks up the range for 100.
            decimal measuredValue = ctxParam.Tare.HasValue && this._deviceInfoProvider.GetInstrumentType() == InstrumentType.Tared ? value + ctxParam.Tare.Value : value;
            var maxCapacity = this._deviceInfoProvider.GetMaxCapacity();
            // The load is clamped to maximum capacity before lookup, and the null-coalescing
            // fallback covers loads no range matches.
            var correspondingRange = ctxParam.ValueRange == null ? (this._deviceInfoProvider.GetRangeForValueIfExists(measuredValue < (decimal)maxCapacity ? measuredValue : (decimal)maxCapacity)
                                     ?? this._deviceInfoProvider.CoarsestRangeByCapacity) : this._deviceInfoProvider.GetRangeIfExists(ctxParam.ValueRange);

            var nextRange = this._deviceInfoProvider.GetNextRangeIfExists(correspondingRange);
            var readability = this._deviceInfoProvider.GetHighResolutionedRangeReadability(correspondingRange);

            // In a non-Normal display mode, stepping up from exactly this range's capacity uses
            // the next range's d value when a next range exists, so the editor moves into that
            // range's resolution; stepping down keeps this range's readability.
            var incrementDeltaStep = this._deviceInfoProvider.GetDisplayMode().Item1 != DeviceDisplayMode.Normal && measuredValue == correspondingRange.Capacity && nextRange != null ? nextRange.DValue : readability;
            var decrementDeltaStep = readability;

            var result = value.RoundIncludeLastRepeatabilityDigit(readability);
            // With maximum capacity 200, Minimum is -10 and Maximum is 210.
            return new RangedNumeric(value, result, readability.Precision, false, null) { IncrementDeltaStep = incrementDeltaStep, DecrementDeltaStep = decrementDeltaStep, RangeId = ctxParam.ValueRange, Minimum = -maxCapacity * 0.05m, Maximum = maxCapacity * 1.05m };
        }
    }
}
