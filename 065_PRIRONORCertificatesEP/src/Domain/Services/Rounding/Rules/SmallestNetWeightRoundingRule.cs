/*
 * Rounds a smallest net weight entry to the precision of the high-resolution readability of its
 * range. ctxParam is added to the value as tare only for net receptor instruments. Both editing
 * steps are one unit in the last decimal place, or a power of ten for integer readabilities.
 * Allowed values run from the finest range's d up to maximum capacity.
 */
using System;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    public class SmallestNetWeightRoundingRule : IRoundingRule<decimal>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        public SmallestNetWeightRoundingRule(IDeviceInfoProvider deviceInfoProvider)
        {
            _deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        public RangedNumeric RoundValue(decimal value, decimal ctxParam)
        {
            var inStationWeight = _deviceInfoProvider.GetInstrumentType() == InstrumentType.NetReceptor
                                ? value + ctxParam
                                : value;

            var maximumCapacity = (decimal)_deviceInfoProvider.GetMaxCapacity();
            // The load is capped at capacity before the lookup, and the coarsest range is used
            // when no range contains it.
            var range = _deviceInfoProvider.GetRangeForValueIfExists(inStationWeight < maximumCapacity? inStationWeight: maximumCapacity) 
                        ?? _deviceInfoProvider.CoarsestRangeByCapacity;

            var finestRange = _deviceInfoProvider.FinestRangeByReadability;
            var resolution = _deviceInfoProvider.GetHighResolutionedRangeReadability(range);
            var resolutionH = resolution.Precision;
            // Example: precision 3 gives a step of 0.001. Precision 0 with a readability of 20
            // (two integer digits) gives 10^(2−1) = 10.
            var deltaStep = resolutionH > 0 ? (decimal)Math.Pow(0.1d, resolutionH) : (decimal)Math.Pow(10, resolution.RoundedValue.GetDigitCountBeforeSeparator() - 1);
            // The returned RangedNumeric is built from the rounded value only, without a separate
            // unrounded original.
            var roundValue = value.RoundToPrecision(resolutionH);
            var rvh = new RangedNumeric(roundValue, resolutionH)
                      {
                          DecrementDeltaStep = deltaStep,
                          IncrementDeltaStep = deltaStep,
                          Minimum = (decimal)finestRange.DValue,
                          Maximum = maximumCapacity
                      };

            return rvh;
        }
    }
}
