using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration;

/// <summary>
/// Contains error factory methods for the BuretteDriveCalibration module.
/// </summary>
public static class BuretteDriveCalibrationErrors
{
    /// <summary>
    /// There is not enough data to perform the calculation.
    /// </summary>
    public static ValidationError NotEnoughDataToCalculate()
        => ValidationError.Create(
            null,
            "Not enough data to calculate",
            nameof(NotEnoughDataToCalculate),
            null,
            ErrorSeverity.Warning);

    /// <summary>
    /// The stroke length value is not specified.
    /// </summary>
    public static ValidationError StrokeLengthNotSpecified()
        => ValidationError.Error(
            propertyName: null,
            errorMessage: "Stroke length not specified",
            errorCode: nameof(StrokeLengthNotSpecified));

    /// <summary>
    /// The measurement index is less than 1.
    /// </summary>
    public static ValidationError IndexCannotBeLessThanOne()
        => ValidationError.Create(
            null,
            "Measurement index cannot be less than 1",
            nameof(IndexCannotBeLessThanOne),
            null,
            ErrorSeverity.Warning);

    /// <summary>
    /// The stroke index is less than 1.
    /// </summary>
    public static ValidationError StrokeIndexCannotBeLessThanOne()
        => ValidationError.Create(
            null,
            "Stroke index cannot be less than 1",
            nameof(StrokeIndexCannotBeLessThanOne),
            null,
            ErrorSeverity.Warning);

    /// <summary>
    /// The repetition index is less than 1.
    /// </summary>
    public static ValidationError RepetitionIndexCannotBeLessThanOne()
        => ValidationError.Create(
            null,
            "Repetition index cannot be less than 1",
            nameof(RepetitionIndexCannotBeLessThanOne),
            null,
            ErrorSeverity.Warning);
}
