namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.EP.Repositories;
    using PRIRONOR.Certificates.Shared;
    using System;

    /// <summary>
    /// Apply rounding rule for the linearity test load
    /// </summary>
    public class LinearityTestLoadRoundingRule : TestLoadRoundingRule
    {
        /// <summary>
        /// The minimum capacity range scale factor
        /// </summary>
        public const decimal MinimumCapacityRangeValueScaleFactor = 0.05m;

        private readonly IWeighingDeviceRepository _deviceRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearityTestLoadRoundingRule" /> class.
        /// </summary>
        /// <param name="deviceInfoProvider">Device Information provider</param>
        /// <param name="weightUnitConversion">Weight unit to kilogram converter</param>
        /// <param name="deviceRepository">Weighing device repository</param>
        public LinearityTestLoadRoundingRule(Shared.Domain.Services.Rounding.IDeviceInfoProvider deviceInfoProvider, IWeightUnitConversion weightUnitConversion, IWeighingDeviceRepository deviceRepository)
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
            // The minimum is 5% of the device model's capacity, read by blocking on the repository
            // task. A capacity of 200 gives 10.
            return (decimal)this._deviceRepository.GetDeviceModel().GetAwaiter().GetResult().GetDeviceMaxCapacity() * 0.05m;
        }
    }
}
