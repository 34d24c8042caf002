/*
 * Rounds a single repeatability indication and attaches the range id, editing steps and bounds
 * used when entering it. The range comes from an explicit ValueRange when one is given. Otherwise
 * it comes from the load on the instrument capped at capacity, falling back to the coarsest range.
 * The value is rounded at the range's high-resolution readability, and the original value is kept
 * unrounded.
 */
using System;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    /// <summary>
    /// A null ValueRange means the range is chosen by weight.
    /// </summary>
    public record TaredIndicationParams(decimal? Tare, WeighingRangeId ValueRange = null);
    
    public class RepeatabilityIndicationsRule : IRoundingRule<TaredIndicationParams>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        public RepeatabilityIndicationsRule(IDeviceInfoProvider deviceInfoProvider)
        {
            _deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        public RangedNumeric RoundValue(decimal value, TaredIndicationParams ctxParam)
        {
            if (ctxParam == null)
                throw new ArgumentNullException(nameof(ctxParam));

            // With a net receptor a null tare counts as 0, so the weight is the reading itself.
            var inStationWeight = _deviceInfoProvider.GetInstrumentType() == InstrumentType.NetReceptor
                ? value + (ctxParam.Tare ?? 0m)
                : value;

            var maximumCapacity = _deviceInfoProvider.GetMaxCapacity();

            // An explicit range takes precedence, even when the weight would fall into another
            // range.
            var range = ctxParam.ValueRange == null
                ? _deviceInfoProvider.GetRangeForValueIfExists(inStationWeight < (decimal)maximumCapacity ? inStationWeight : (decimal)maximumCapacity) ?? _deviceInfoProvider.CoarsestRangeByCapacity
                : _deviceInfoProvider.GetRangeIfExists(ctxParam.ValueRange);

            var nextRange = _deviceInfoProvider.GetNextRangeIfExists(range);

            var resolution = _deviceInfoProvider.GetHighResolutionedRangeReadability(range);

            var (displayMode, _) = _deviceInfoProvider.GetDisplayMode();
            // The next range's d applies only when the display is not integer, the load equals the
            // range capacity exactly, and a next range exists. Example: capacity 100 with next
            // range d 0.02 at load 100 gives an increment of 0.02. The decrement stays at the
            // resolution.
            var maxIndicatingValue = displayMode == DeviceDisplayMode.Integer || inStationWeight != (decimal)range.Capacity || nextRange == null
                ? resolution
                : nextRange.DValue;

            var incrementDeltaStep = (decimal)maxIndicatingValue;
            var decrementDeltaStable = (decimal)resolution;

            var resolutionHigh = resolution;

            var roundHighValue = value.RoundIncludeLastRepeatabilityDigit((decimal)resolutionHigh);
            // Example: a capacity of 200 allows readings up to 210, that is 5% above capacity.
            return new RangedNumeric(value, roundHighValue, resolutionHigh.Precision)
                   {
                       Minimum = 0,
                       Maximum = (decimal)maximumCapacity * 1.05m,
                       RangeId = range.RangeId,
                       IncrementDeltaStep = incrementDeltaStep,
                       DecrementDeltaStep = decrementDeltaStable
                    };
        }
    }
}
