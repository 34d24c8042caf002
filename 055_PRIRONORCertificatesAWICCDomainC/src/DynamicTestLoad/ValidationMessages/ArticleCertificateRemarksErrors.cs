/*
 * Defines the error codes for article certificate remarks as string constants, and factory methods
 * that build Error-severity validation errors from them. Each error carries the given property
 * name and no message, so callers can match a collected error by comparing its code to these
 * constants.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValidationMessages;

public static class ArticleCertificateRemarksErrors
{
    public const string ReasonRequiredErrorCode = "ReasonRequired";
    public const string OpenRemarksNotAllowedErrorCode = "OpenRemarksNotAllowed";
    public const string ReasonExplanationRequiredErrorCode = "ReasonExplanationRequired";
    public const string ReasonExplanationMinCharsErrorCode = "ReasonExplanationMinChars";
    public const string ReasonExplanationMaxCharsErrorCode = "ReasonExplanationMaxChars";

    public static ValidationError ReasonRequired(string propertyName)
        => ValidationError.Create(propertyName, null, ReasonRequiredErrorCode, null, ErrorSeverity.Error);

    public static ValidationError ReasonExplanationRequired(string propertyName)
        => ValidationError.Create(propertyName, null, ReasonExplanationRequiredErrorCode, null, ErrorSeverity.Error);

    /// <summary>
    /// Unlike the other factories, this one records an empty string rather than null as the
    /// attempted value.
    /// </summary>
    public static ValidationError CertificateRemarksNotAllowed(string propertyName)
        => ValidationError.Create(
            propertyName: propertyName,
            errorMessage: null,
            errorCode: OpenRemarksNotAllowedErrorCode,
            attemptedValue: string.Empty,
            severity: ErrorSeverity.Error);
}
