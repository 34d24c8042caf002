/*
 * Computes the bounds and step sizes for adjusting a test load on a given device. The device's
 * info provider supplies capacity, unit and readability ranges. The value is capped at capacity
 * and matched to its range, and that range's d value, floored at one gram in the device unit, sets
 * how far the load may step up or down. The reported precision is the larger of the value's own
 * last significant fractional digit and that of the range's d value.
 */
using System;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Rounding.Rules
{
    public class TestLoadRoundingRule : IRoundingRule<DeviceId>
    {
        private readonly IDeviceInfoProviderFactory _infoProviderFactory;
        private readonly IWeightUnitConversion      _weightUnitConvertion;

        public TestLoadRoundingRule(
            IDeviceInfoProviderFactory infoProviderFactory,
            IWeightUnitConversion      weightUnitConversion)
        {
            _infoProviderFactory  = infoProviderFactory ?? throw new ArgumentNullException(nameof(infoProviderFactory));
            _weightUnitConvertion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        public virtual RangedNumeric RoundValue(decimal value, DeviceId ctxParam)
        {
            var roundingInfoProvider = _infoProviderFactory.GetInfoProvider(ctxParam);

            var maximum    = (decimal) roundingInfoProvider.GetMaxCapacity();
            var deviceUOM  = roundingInfoProvider.GetDeviceUnitOfMeasure();
            // One gram in the device unit, e.g. 0.001 for a kilogram device; neither step may be
            // smaller than this.
            var dValue     = _weightUnitConvertion.Convert(decimal.One, MassUnitOfMeasure.Gram, deviceUOM);
            var normValue  = Math.Min(value, maximum);

            // A value that falls in no defined range uses the coarsest range.
            var range          = roundingInfoProvider.GetRangeForValueIfExists(normValue) ?? roundingInfoProvider.CoarsestRangeByCapacity;
            var nextRange      = roundingInfoProvider.GetNextRangeIfExists(range);

            // At exactly a range's capacity, stepping up enters the next range, so its d value
            // applies. Example: a kilogram device, capacity 3 with d 0.001, next d 0.002, value 3
            // gives an increment of max(0.002, 0.001) = 0.002 and a decrement of 0.001.
            var delta =
                Math.Max(normValue == range.Capacity && nextRange != null ? nextRange.DValue : range.DValue, dValue);

            var deltaStep = Math.Max(range.DValue, dValue);

            var sigFraction = value.GetLastSignificantNonZeroFractionalDigitPosition();
            // The precision keeps the value's own digits and the range's d-value digits, whichever
            // reaches further.
            return new RangedNumeric(value, Math.Max(sigFraction, range.DValue.OriginalValue.GetLastSignificantFractionalDigitPosition()))
            {
                IncrementDeltaStep = delta,
                DecrementDeltaStep = deltaStep,
                Minimum            = GetMinimum(roundingInfoProvider),
                Maximum            = maximum
            };
        }

        /// <summary>
        /// The lower bound is the d value of the finest readability range; being virtual,
        /// subclasses may supply a different minimum.
        /// </summary>
        protected virtual decimal GetMinimum(IDeviceInfoProvider roundingCertificateInfoProvider)
        {
            if (roundingCertificateInfoProvider == null)
            {
                throw new ArgumentNullException(nameof(roundingCertificateInfoProvider));
            }

            return (decimal) roundingCertificateInfoProvider.FinestRangeByReadability.DValue;
        }
    }
}
