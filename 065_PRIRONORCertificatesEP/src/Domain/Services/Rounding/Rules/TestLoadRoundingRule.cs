/*
 * Rounds a test load and sets its editing steps and bounds. One gram converted into the device
 * unit sets the rounding precision and the smallest allowed step. The range is chosen by the value
 * capped at capacity, with the coarsest range as a fallback. The steps are the range's d, or the
 * next range's d when increasing from exactly the range capacity, never below one gram. The
 * minimum comes from the virtual GetMinimum, which TareRoundingRule overrides.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    public class TestLoadRoundingRule : IRoundingRule
    {
        private readonly IWeightUnitConversion _weightUnitConvertion;
        
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        public TestLoadRoundingRule(IDeviceInfoProvider deviceInfoProvider, IWeightUnitConversion weightUnitConversion)
        {
            _weightUnitConvertion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
            _deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        public virtual RangedNumeric RoundValue(decimal value)
        {
            var maximumCapacity = (decimal)_deviceInfoProvider.GetMaxCapacity();
            var deviceUnits = _deviceInfoProvider.GetDeviceUnitOfMeasure();
            // For a device in kilograms this is 0.001, so the rounding below works at three
            // decimal places.
            var minimumDelta = _weightUnitConvertion.Convert(1m, MassUnitOfMeasure.Gram, deviceUnits);
            var lastDigit = NumberExtensions.GetLastSignificantFractionalDigitPosition(minimumDelta);
            // The value is first rounded at the gram's decimal position. Its last nonzero
            // fractional digit then sets the precision of the result.
            var roundTest = (value.RoundToPrecision(lastDigit)).GetLastSignificantNonZeroFractionalDigitPosition();
            
            // Values above capacity look up the range at capacity, so the steps always come from
            // an existing range.
            var deltaValue = Math.Min(value, maximumCapacity);
            var range = _deviceInfoProvider.GetRangeForValueIfExists(deltaValue) ?? _deviceInfoProvider.CoarsestRangeByCapacity;
            var nextRange = _deviceInfoProvider.GetNextRangeIfExists(range);

            // Example: range capacity 100 with d 0.05, next range d 0.1 and a value of exactly 100
            // give increment 0.1 and decrement 0.05. On a gram device the one-gram floor would
            // raise both steps to 1.
            var increment = Math.Max((decimal)(deltaValue == (decimal)range.Capacity && nextRange != null ? nextRange.DValue : range.DValue), minimumDelta);
            var decrement = Math.Max((decimal)range.DValue, minimumDelta);
            var rvh = new RangedNumeric(value, roundTest)
                      {
                          IncrementDeltaStep = increment,
                          DecrementDeltaStep = decrement,
                          Minimum = GetMinimum(),
                          Maximum = maximumCapacity
                      };

            return rvh;
        }

        /// <summary>
        /// The base minimum is one gram expressed in the device unit.
        /// </summary>
        protected virtual decimal GetMinimum()
        {
            var deviceUnits = _deviceInfoProvider.GetDeviceUnitOfMeasure();
            return _weightUnitConvertion.Convert(1m, MassUnitOfMeasure.Gram, deviceUnits);
        }
    }

}
