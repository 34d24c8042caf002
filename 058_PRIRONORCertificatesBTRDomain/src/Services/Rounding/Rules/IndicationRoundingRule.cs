using System;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Rounding.Rules
{
    /// <summary>
    /// Rounds an indication to the readability (d) of the device range it is read in, e.g. 100.0437 in a range with
    /// d 0.01 gives 100.04 (two decimals). A range the device does not have falls back to the value's own range.
    /// </summary>
    public class IndicationRoundingRule : IRoundingRule<(DeviceId, WeighingRangeId)>
    {
        private readonly IDeviceInfoProviderFactory _infoProviderFactory;

        public IndicationRoundingRule(IDeviceInfoProviderFactory infoProviderFactory) =>
            _infoProviderFactory = infoProviderFactory ?? throw new ArgumentNullException(nameof(infoProviderFactory));

        public RangedNumeric RoundValue(decimal value, (DeviceId, WeighingRangeId) ctxParam)
        {
            var (deviceId, rangeId) = ctxParam;
            var info = _infoProviderFactory.GetInfoProvider(deviceId);
            var range = info.GetRangeIfExists(rangeId) ?? info.GetRangeForValueIfExists(value) ?? info.CoarsestRangeByCapacity;
            var d = (decimal)range.DValue;

            return new RangedNumeric(value, value.RoundIncludeLastRepeatabilityDigit(d), range.DValue.Precision, rangeId: range.RangeId)
            {
                IncrementDeltaStep = d,
                DecrementDeltaStep = d
            };
        }
    }
}
