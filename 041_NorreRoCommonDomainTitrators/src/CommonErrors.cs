/*
 * Builds the shared validation errors for required and length checks. The property name goes into
 * a readable message and the method's own name becomes the error code. Extra attributes are passed
 * through, with Error severity and no attempted value.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Domain.Titrators
{
    public static class CommonErrors
    {
        public static ValidationError FieldRequiredError(string propertyName, params object[] attributes)
        {
            return ValidationError.Create(propertyName, $"{propertyName} is required", nameof(FieldRequiredError),
                attemptedValue: null, severity: ErrorSeverity.Error, attributes: attributes);
        }

        public static ValidationError MaxLengthError(string propertyName, int limit, params object[] attributes)
        {
            // The limit is copied into the message text only; for limit 50 the message reads "Name
            // must be shorter than 50 chars".
            return ValidationError.Create(propertyName, $"{propertyName} must be shorter than {limit} chars",
                nameof(MaxLengthError),
                attemptedValue: null, severity: ErrorSeverity.Error, attributes: attributes);
        }
    }
}
