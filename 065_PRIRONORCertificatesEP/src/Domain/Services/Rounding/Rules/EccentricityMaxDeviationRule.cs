namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Types;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides rule for rounding the rounding the max deviation value
    /// </summary>
    public class EccentricityMaxDeviationRule : IRoundingRule<IEnumerable<RangedNumeric?>>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="EccentricityMaxDeviationRule"/> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information internetface</param>
        public EccentricityMaxDeviationRule(IDeviceInfoProvider deviceInfoProvider)
        {
            this._deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        /// <summary>
        /// Round the value "value"
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="ctxParam">Optional information for rounding</param>
        /// <returns>Rounded value</returns>
        public RangedNumeric RoundValue(decimal value, IEnumerable<RangedNumeric?> ctxParam)
        {
            // This takes the coarsest precision among the deviations; a null entry counts with the
            // default precision. An empty sequence makes Max throw.
            var maxReadabilityInUse = ctxParam.Max(x => x.GetValueOrDefault().Precision);
            // A precision fixed by the display mode takes priority over the precision derived from
            // the deviations.
            return new RangedNumeric(value, this._deviceInfoProvider.GetDisplayMode().Item2?.Precision ?? maxReadabilityInUse, false, null);
        }
    }
}
