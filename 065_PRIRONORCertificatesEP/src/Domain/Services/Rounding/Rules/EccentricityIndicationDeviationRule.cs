namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Device;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
    using PRIRONOR.Certificates.Shared.Types;
    using System;

    /// <summary>
    /// Provides rule for rounding the eccentricity indication deviation value
    /// </summary>
    public class EccentricityIndicationDeviationRule : IRoundingRule<decimal>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="EccentricityIndicationDeviationRule"/> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information internetface</param>
        public EccentricityIndicationDeviationRule(IDeviceInfoProvider deviceInfoProvider)
        {
            this._deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        /// <summary>
        /// Round the value "value"
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="ctxParam">Optional information for rounding</param>
        /// <returns>Rounded value</returns>
        public RangedNumeric RoundValue(decimal value, decimal ctxParam)
        {
            // The context value, not the deviation, selects the range, so the deviation is shown
            // with that load's readability. If no range matches, the coarsest range is used.
            var correspondingRange = this._deviceInfoProvider.GetRangeForValueIfExists(ctxParam)
                                     ?? this._deviceInfoProvider.CoarsestRangeByCapacity;

            var readability = this._deviceInfoProvider.GetHighResolutionedRangeReadability(correspondingRange);

            // The value itself is not rounded here; only the precision to display it with is set.
            return new RangedNumeric(value, readability.Precision, false, null);
        }
    }
}
