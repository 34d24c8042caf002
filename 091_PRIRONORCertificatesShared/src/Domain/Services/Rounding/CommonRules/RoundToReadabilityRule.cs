/*
 * Rounds a value to the nearest multiple of the D value of the range that contains it, or of the
 * coarsest range by capacity when none does. It also gives the step sizes for moving the value up
 * or down.
 */
using System;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules
{
    /// <summary>
    /// A rounding rue that rounds a value to an acceptable test load value
    /// </summary>
    public class RoundToReadabilityRule : IRoundingRule
    {
        private readonly IDeviceInfoProvider _roundingCertificateInfoProvider;

        /// <exception cref="ArgumentNullException"></exception>
        public RoundToReadabilityRule(IDeviceInfoProvider roundingCertificateInfoProvider) => 
            _roundingCertificateInfoProvider = roundingCertificateInfoProvider ??
                                               throw new ArgumentNullException(nameof(roundingCertificateInfoProvider));

        /// <inheritdoc />
        public RangedNumeric RoundValue(decimal value)
        {
            var range = _roundingCertificateInfoProvider.GetRangeForValueIfExists(value) ??
                        _roundingCertificateInfoProvider.CoarsestRangeByCapacity;
            var nextRange = _roundingCertificateInfoProvider.GetNextRangeIfExists(range);
            // At exactly the range capacity, stepping up enters the next range, so that range's D
            // value is used. For example, capacity 200 with D 0.1 and a next-range D of 0.5 gives
            // an increment of 0.5, while the decrement stays 0.1.
            var incrementDeltaStep = (decimal)(value == (decimal) range.Capacity && nextRange != null
                ? nextRange.DValue
                : range.DValue);
            var decrementDeltaStep = (decimal) range.DValue;
            // For example, 12.37 with a D value of 0.05 gives 247.4, which rounds to 247 and then
            // becomes 12.35.
            var rounded = value.RoundIncludeLastRepeatabilityDigit((decimal) range.DValue);
            return new RangedNumeric(value, rounded, range.DValue.Precision)
            {
                IncrementDeltaStep = incrementDeltaStep, DecrementDeltaStep = decrementDeltaStep
            };
        }
    }
}
