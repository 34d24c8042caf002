using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValidationErrors
{
    /// <summary>
    /// Messages of the static repeatability test; each code is the key of the screen's translation.
    /// </summary>
    public static class StaticRepeatabilityErrors
    {
        public const string MultiRangeDeviceMessageCode = "MultiRangeDeviceMessage";
        public const string CustomToleranceValueSetNotAllowedCode = "CustomToleranceValueSetNotAllowed";

        /// <summary>
        /// A notice, not a failure: a device of several ranges needs one test per range.
        /// </summary>
        public static ValidationError MultiRangeDeviceMessage(string propertyName) =>
            ValidationError.Create(propertyName, null, MultiRangeDeviceMessageCode, default, ErrorSeverity.Warning);

        /// <summary>
        /// Only a custom tolerance takes an MPE entered by hand.
        /// </summary>
        public static ValidationError CustomToleranceValueSetNotAllowed(string propertyName) =>
            ValidationError.Create(propertyName, null, CustomToleranceValueSetNotAllowedCode, default, ErrorSeverity.Critical);
    }
}
