/*
 * Builds the validation error for an indication value that needs an audit. It is keyed by the
 * given property and carries an empty message, the code below and Error severity.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValidationMessages
{
    internal static class AuditErrors
    {
        public const string IndicationValueAuditRequiredErrorCode = "IndicationValueAuditRequired";

        public static ValidationError IndicationValueAuditRequired(string propertyName)
        {
            return ValidationError.Create(propertyName, string.Empty, IndicationValueAuditRequiredErrorCode, null, ErrorSeverity.Error);
        }
    }
}
