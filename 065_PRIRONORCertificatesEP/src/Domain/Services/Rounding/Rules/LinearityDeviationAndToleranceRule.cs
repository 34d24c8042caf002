namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl;
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using System;

    /// <summary>
    /// Provides rule for rounding the linearity deviation and tolerance value
    /// </summary>
    public class LinearityDeviationAndToleranceRule : IRoundingRule<LinearityTestSetupPointInfo>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearityDeviationAndToleranceRule" /> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information internetface</param>
        public LinearityDeviationAndToleranceRule(Shared.Domain.Services.Rounding.IDeviceInfoProvider deviceInfoProvider)
        {
            this._deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        /// <summary>
        /// Round the value "value"
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="ctxParam">Optional test load to be processed together with the value</param>
        /// <returns>Rounded value</returns>
        public RangedNumeric RoundValue(decimal value, LinearityTestSetupPointInfo ctxParam)
        {
            if (ctxParam == null)
            {
                throw new ArgumentNullException(nameof(ctxParam));
            }

            // A missing tare counts as zero, so a tared instrument then uses the load alone.
            decimal tare = ctxParam.Tare.HasValue ? ctxParam.Tare.Value.OriginalValue : decimal.Zero;
            // The range is chosen from the test point's load plus its tare, not from the deviation
            // value being rounded.
            decimal measuredValue = this._deviceInfoProvider.GetInstrumentType() == InstrumentType.Tared ? ctxParam.Load.OriginalValue + tare : ctxParam.Load.OriginalValue;
            var maxCapacity = this._deviceInfoProvider.GetMaxCapacity();

            // The load is capped at capacity so that overload points still resolve to the top
            // range; if nothing matches, the coarsest range is used.
            var correspondingRange = this._deviceInfoProvider.GetRangeForValueIfExists(measuredValue < (decimal)maxCapacity ? measuredValue : (decimal)maxCapacity)
                                     ?? this._deviceInfoProvider.CoarsestRangeByCapacity;

            var readability = this._deviceInfoProvider.GetHighResolutionedRangeReadability(correspondingRange);

            // Deviation and tolerance are not rounded here; only the readability precision of that
            // point's range is attached.
            return new RangedNumeric(value, readability.Precision, false, null);
        }
    }
}
