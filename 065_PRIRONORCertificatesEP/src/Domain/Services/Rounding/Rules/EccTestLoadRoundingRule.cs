namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.EP.Repositories;
    using PRIRONOR.Certificates.Shared;
    using System;

    /// <summary>
    /// Apply rounding rule for the eccentricity test load
    /// </summary>
    public class EccTestLoadRoundingRule : TestLoadRoundingRule
    {
        /// <summary>
        /// The minimum capacity range scale factor
        /// </summary>
        public const decimal MinimumCapacityRangeValueScaleFactor = 0.05m;

        private readonly IWeighingDeviceRepository _deviceRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="EccTestLoadRoundingRule" /> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information provider</param>
        /// <param name="weightUnitConversion">Weight unit to kilogram converter</param>
        /// <param name="deviceRepository">Weighing device repository</param>
        public EccTestLoadRoundingRule(Shared.Domain.Services.Rounding.IDeviceInfoProvider deviceInfoProvider, IWeightUnitConversion weightUnitConversion, IWeighingDeviceRepository deviceRepository)
            : base(deviceInfoProvider, weightUnitConversion)
        {
            this._deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        /// <summary>
        /// Gets the minimum allowed load (it is coded with value 5% because this is what is required to be used in the script test)
        /// </summary>
        /// <returns>The minimum load</returns>
        protected override decimal GetMinimum()
        {
            // The minimum is 5% of the device model's capacity, for example 10 for 200. This call
            // blocks synchronously on the repository task each time it is evaluated.
            return (decimal)this._deviceRepository.GetDeviceModel().GetAwaiter().GetResult().GetDeviceMaxCapacity() * 0.05m;
        }
    }
}
