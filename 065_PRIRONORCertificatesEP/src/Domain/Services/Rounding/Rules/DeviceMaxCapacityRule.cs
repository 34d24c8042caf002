namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Types;
    using System;

    /// <summary>
    /// Represents a rounding rule to round the device's maximum capacity
    /// </summary>
    public class DeviceMaxCapacityRule : IRoundingRule
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceMaxCapacityRule"/> class.
        /// </summary>
        /// <param name="deviceInfoProvider">device information provider</param>
        public DeviceMaxCapacityRule(IDeviceInfoProvider deviceInfoProvider)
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
            var deviceMaxCapacity = this._deviceInfoProvider.GetMaxCapacity();

            // A value above capacity is clamped down to the capacity; values at or below it,
            // including negatives, pass through unchanged.
            var maxCapacityIfValueIsGreater = value > (decimal)deviceMaxCapacity ? (decimal)deviceMaxCapacity : value;

            // Precision is the position of the last non-zero fractional digit of the result, so
            // 12.500 gives one decimal and 12 gives none.
            return new RangedNumeric(maxCapacityIfValueIsGreater, maxCapacityIfValueIsGreater.GetLastSignificantFractionalDigitPosition(), false, null);
        }
    }
}
