/*
 * Rounds tare values exactly as TestLoadRoundingRule does. The only difference is that the lower
 * bound is zero instead of one gram in device units.
 */
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    public class TareRoundingRule : TestLoadRoundingRule
    {
        public TareRoundingRule(IDeviceInfoProvider deviceInfoProvider, IWeightUnitConversion weightUnitConversion) : base(deviceInfoProvider, weightUnitConversion)
        {

        }

        /// <summary>
        /// Overriding the minimum lets a tare of 0 stay within bounds, while test loads start at
        /// one gram.
        /// </summary>
        protected override decimal GetMinimum()
        {
            return decimal.Zero;
        }
    }
}
