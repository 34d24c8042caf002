namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Common.Utils;
    using System;

    /// <summary>
    /// Rounding rule for eccentricity default test load greater than or equal to 10
    /// </summary>
    public class EccDefaultTestLoadGreaterEqual10 : TestLoadRoundingRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EccDefaultTestLoadGreaterEqual10"/> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information provider</param>
        /// <param name="weightUnitConversion">Weight unit to kilogram converter</param>
        public EccDefaultTestLoadGreaterEqual10(Shared.Domain.Services.Rounding.IDeviceInfoProvider deviceInfoProvider, IWeightUnitConversion weightUnitConversion)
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
            // This rounds up to the next multiple of 10 when there is a remainder: 23 gives 20 +
            // 10 = 30, 30 stays 30. For negatives the sign term lowers the result, for example -23
            // gives -20 - 10 = -30. The cast to int overflows for values beyond the int range.
            return base.RoundValue((int)(value / 10) * 10 + (Math.Sign(value % 10) * 10));
        }
    }
}
