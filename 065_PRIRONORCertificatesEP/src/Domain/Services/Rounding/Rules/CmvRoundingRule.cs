namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Device;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using System;

    /// <summary>
    /// Provides rule for rounding the CMV value
    /// </summary>
    public class CMVRoundingRule : IRoundingRule<decimal?>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="CMVRoundingRule"/> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information internetface</param>
        public CMVRoundingRule(IDeviceInfoProvider deviceInfoProvider)
        {
            this._deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        /// <summary>
        /// Round the value "value"
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="ctxParam">Optional test load to be processed together with the value</param>
        /// <returns>Rounded value</returns>
        public RangedNumeric RoundValue(decimal value, decimal? ctxParam)
        {
            // Without a test load the tare adds nothing, so a tared instrument is then treated
            // like a non-tared one.
            decimal testLoad = ctxParam ?? decimal.Zero;
            decimal measuredValue = this._deviceInfoProvider.GetInstrumentType() == InstrumentType.Tared ? value + testLoad : value;
            var maxCapacity = this._deviceInfoProvider.GetMaxCapacity();

            // The range is looked up with the measured value capped at capacity, so an overload
            // still finds the top range; if no range matches, the coarsest range is used.
            var correspondingRange = this._deviceInfoProvider.GetRangeForValueIfExists(measuredValue < (decimal)maxCapacity ? measuredValue : (decimal)maxCapacity)
                                     ?? this._deviceInfoProvider.CoarsestRangeByCapacity;

            var readability = this._deviceInfoProvider.GetHighResolutionedRangeReadability(correspondingRange);

            // Only the reading itself is rounded; the tare was added only to choose the range.
            var result = value.RoundIncludeLastRepeatabilityDigit(readability.RoundedValue);
            return new RangedNumeric(value, result, readability.Precision, false, null);
        }
    }
}
