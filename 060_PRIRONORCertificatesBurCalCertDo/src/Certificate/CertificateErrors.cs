/*
 * Holds the error codes and messages that certificate validation reports. The Get methods build
 * plain messages that end in the certificate id. InvalidBuretteModelName builds a full
 * ValidationError, which BuretteVolume.Create returns when a model name matches none of the three
 * burette models.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate;

internal class CertificateErrors
{
    public const string RemarksLengthValidationErrorCode = "RemarksLengthValidationMessage";
    public const string InernalMemoToLongErrorCode = "InernalMemoToLong";
    public const string ContactNameToLongErrorCode = "ContactNameToLong";
    public const string EmailToLongErrorCode = "EmailToLong";
    public const string EmailInvalidErrorCode = "EmailInvalid";
    public const string PhoneInvalidErrorCode = "PhoneInvalid";
    public const string OrderNumberInvalidErrorCode = "OrderNumberInvalid";

    /// <summary>
    /// Each Get method appends the id unchanged, so "C-1" gives "Incorrect technician id
    /// Certificate Id: C-1".
    /// </summary>
    public static string GetIncorrectTechnicianIdErrorMessage(string certificateId)
    {
        return "Incorrect technician id Certificate Id: " + certificateId;
    }

    public static string GetIncorrectCertificateCode(string certificateId)
    {
        return "Incorrect certificate code value for certificate Id: " + certificateId;
    }

    public static string GetIncorrectDateValue(string certificateId)
    {
        return "Incorrect date value for certificate Id: " + certificateId;
    }

    public static string GetIncorrectCounterValueErrorMessage(string certificateId)
    {
        return "Incorrect counter value for certificate Id: " + certificateId;
    }

    /// <summary>
    /// A null name prints as empty quotes, as in "Model name '' is invalid ..."; the error code is
    /// the method name, and no property or attempted value is attached.
    /// </summary>
    public static ValidationError InvalidBuretteModelName(string? modelName) => ValidationError.Create
        (propertyName: null
        , errorMessage: $"Model name '{modelName ?? string.Empty}' is invalid for Burette Calibration Certificate"
        , errorCode: nameof(InvalidBuretteModelName)
        , attemptedValue: null
        , severity: ErrorSeverity.Error);
}
