/*
 * Error codes and a prebuilt error used when validating control instruments.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValidationErrors;

public static class NAWIControlInstrumentValidationErrors
{
    public const string StandardDeviationExpectedValueErrorCode = "StandardDeviationExpectedValue";

    public const string ArticleMustBeLesserThanCapacityErrorCode = "ArticleMustBeLesserThanCapacityError";

    /// <summary>
    /// Expression-bodied, so each read builds a new error for the StandardDeviation field, with an
    /// empty message and null as the last argument.
    /// </summary>
    public static ValidationError StandardDeviationLessOrEqualResolutionValue
        => ValidationError.Create(
            "StandardDeviation",
            string.Empty,
            StandardDeviationExpectedValueErrorCode,
            null);
}
