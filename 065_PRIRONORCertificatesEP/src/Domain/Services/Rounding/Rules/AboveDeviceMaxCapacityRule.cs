namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Types;
    using System;

    /// <summary>
    /// Represents a rounding rule to return a value above the device's maximum capacity
    /// </summary>
    public class AboveDeviceMaxCapacityRule : IRoundingRule
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// The maximum capacity range scale factor
        /// </summary>
        public const decimal MaximumCapacityRangeValueScaleFactor = 1.05m;

        /// <summary>
        /// Initializes a new instance of the <see cref="AboveDeviceMaxCapacityRule"/> class.
        /// </summary>
        /// <param name="deviceInfoProvider">device information provider</param>
        public AboveDeviceMaxCapacityRule(IDeviceInfoProvider deviceInfoProvider)
        {
            _deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        /// <summary>
        /// Rounds the value
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <returns>Rounded value</returns>
        public RangedNumeric RoundValue(decimal value)
        {
            // The ceiling is 105% of capacity, for example 210 for a capacity of 200.
            var maximumWeightWith5PercentDisplayRange = (decimal)this._deviceInfoProvider.GetMaxCapacity() * AboveDeviceMaxCapacityRule.MaximumCapacityRangeValueScaleFactor;

            // Values above the ceiling are clamped to it; smaller values, including negatives, are
            // kept as they are.
            var maxCapacityIfValueIsGreater = value > maximumWeightWith5PercentDisplayRange ? maximumWeightWith5PercentDisplayRange : value;

            return new RangedNumeric(maxCapacityIfValueIsGreater, maxCapacityIfValueIsGreater.GetLastSignificantFractionalDigitPosition(), false, null);
        }
    }
}
