namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Common.Utils;
    using System;

    /// <summary>
    /// Rounding rule for eccentricity default test load lower than 10
    /// </summary>
    public class EccDefaultTestLoadLower10 : TestLoadRoundingRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EccDefaultTestLoadLower10"/> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information provider</param>
        /// <param name="weightUnitConversion">Weight unit to kilogram converter</param>
        public EccDefaultTestLoadLower10(Shared.Domain.Services.Rounding.IDeviceInfoProvider deviceInfoProvider, IWeightUnitConversion weightUnitConversion)
            : base(deviceInfoProvider, weightUnitConversion)
        {
        }

        /// <summary>
        /// Round the value "value"
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <returns>Rounded value</returns>
        public override Shared.Types.RangedNumeric RoundValue(decimal value)
        {
            // The load is rounded up to a whole unit before the base rounding, for example 3.2
            // becomes 4 and 5 stays 5.
            return base.RoundValue(Math.Ceiling(value));
        }
    }
}
