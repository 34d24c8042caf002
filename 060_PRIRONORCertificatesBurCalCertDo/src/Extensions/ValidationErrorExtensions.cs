/*
 * Turns an error code string into a Critical ValidationError with empty property name and message
 * and no attempted value.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Extensions;

public static class ValidationErrorExtensions
{
    public static ValidationError ToError(this string errorCode) =>
        ValidationError.Create(string.Empty, string.Empty, errorCode, attemptedValue: null, severity: ErrorSeverity.Critical);
}
