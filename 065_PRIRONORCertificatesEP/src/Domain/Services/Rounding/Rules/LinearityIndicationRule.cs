/*
 * Rounds a linearity indication to the readability of the weighing range it falls in. It returns
 * the result with up and down step sizes, the range id and editing bounds. An explicit range id in
 * the parameters takes precedence. Otherwise the range is found from the measured load clamped to
 * maximum capacity, falling back to the coarsest range by capacity. The bounds run from zero to
 * 105% of maximum capacity.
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
    /// Provides rule for rounding the linearity indication value
    /// </summary>
    public class LinearityIndicationRule : IRoundingRule<TaredIndicationParams>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearityIndicationRule" /> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information internetface</param>
        public LinearityIndicationRule(IDeviceInfoProvider deviceInfoProvider)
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

            // Tare counts only on tared instruments and only when given; e.g. indication 150 with
            // tare 30 looks up the range for 180.
            decimal measuredValue = ctxParam.Tare.HasValue && this._deviceInfoProvider.GetInstrumentType() == InstrumentType.Tared ? value + ctxParam.Tare.Value : value;
            var maxCapacity = (decimal)this._deviceInfoProvider.GetMaxCapacity();
            // Clamping keeps the lookup within the device's capacity, and the null-coalescing
            // fallback covers loads no range matches.
            var correspondingRange = ctxParam.ValueRange == null ? (this._deviceInfoProvider.GetRangeForValueIfExists(measuredValue < maxCapacity ? measuredValue : maxCapacity)
                                     ?? this._deviceInfoProvider.CoarsestRangeByCapacity) : this._deviceInfoProvider.GetRangeIfExists(ctxParam.ValueRange);

            var nextRange = this._deviceInfoProvider.GetNextRangeIfExists(correspondingRange);
            var readability = this._deviceInfoProvider.GetHighResolutionedRangeReadability(correspondingRange);

            // The up-step switches to the next range's d value only when three conditions hold:
            // the display mode is not Normal, the gross load sits exactly on this range's
            // capacity, and a further range exists. Otherwise both steps equal the readability.
            var incrementDeltaStep = this._deviceInfoProvider.GetDisplayMode().Item1 != DeviceDisplayMode.Normal && measuredValue == correspondingRange.Capacity && nextRange != null ? nextRange.DValue : readability;
            var decrementDeltaStep = readability;

            var result = value.RoundIncludeLastRepeatabilityDigit(readability);
            // Negative indications fall outside the bounds because Minimum is 0; with maximum
            // capacity 500 the upper bound is 525.
            var rounded = new RangedNumeric(value, result, readability.Precision, false, null) { IncrementDeltaStep = incrementDeltaStep, DecrementDeltaStep = decrementDeltaStep, RangeId = ctxParam.ValueRange, Minimum = 0m, Maximum = maxCapacity * 1.05m, };

            return rounded;
        }
    }
}
