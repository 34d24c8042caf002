/*
 * Rounds a value to the number of decimal places of the D value of the range that contains it.
 * When no range contains the value, it uses the coarsest range by capacity. It returns the
 * original and rounded values with equal increment and decrement step sizes.
 */
using System;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules
{
    /// <summary>
    /// A rounding rule that rounds a value to it's least significant decimal place
    /// </summary>
    public class RoundToPrecisionRule : IRoundingRule
    {
        private readonly IDeviceInfoProvider _roundingCertificateInfoProvider;

        /// <exception cref="ArgumentNullException"></exception>
        public RoundToPrecisionRule(IDeviceInfoProvider roundingCertificateInfoProvider) => 
            _roundingCertificateInfoProvider = roundingCertificateInfoProvider ??
                                               throw new ArgumentNullException(nameof(roundingCertificateInfoProvider));

        /// <inheritdoc />
        public RangedNumeric RoundValue(decimal value)
        {
            var range = _roundingCertificateInfoProvider.GetRangeForValueIfExists(value) ?? _roundingCertificateInfoProvider.CoarsestRangeByCapacity;
            var precision = range.DValue.Precision;
            var rounded = value.RoundToPrecision(precision);
            // With precision 2 the step is 0.1^2 = 0.01. With precision 0 or less it is one unit
            // of the D value's leading digit, so a rounded D value of 20 (two digits) gives 10^1 =
            // 10.
            var decrementDelta = precision <= 0 ? (decimal)Math.Pow(10, range.DValue.RoundedValue.GetDigitCountBeforeSeparator() - 1) : (decimal)Math.Pow(0.1, precision);
            var incrementDelta = precision <= 0 ? (decimal)Math.Pow(10, range.DValue.RoundedValue.GetDigitCountBeforeSeparator() - 1) : (decimal)Math.Pow(0.1, precision);
            return new RangedNumeric(value, rounded, precision) {DecrementDeltaStep = decrementDelta, IncrementDeltaStep = incrementDelta};
        }
    }
}
