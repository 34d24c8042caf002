using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Domain.Common.ValidationErrors.Errors
{
    /// <summary>
    /// Validation errors shared by the common domain value objects.
    /// </summary>
    public static class GeneralErrors
    {
        public const string ValueNotSupportedErrorCode = "value.not.supported";

        public static ValidationError ValueNotSupported(string propertyName) =>
            ValidationError.Create(
                propertyName,
                $"{propertyName} value is not supported",
                ValueNotSupportedErrorCode,
                default,
                ErrorSeverity.Critical);
    }
}
