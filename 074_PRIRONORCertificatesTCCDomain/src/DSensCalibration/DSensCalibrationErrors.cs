/*
 * Collects the error codes and validation errors used by DSens calibration. String constants give
 * codes that are checked elsewhere. Each factory method builds a new ValidationError from null, a
 * message and its own method name as the code.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration;

public static class DSensCalibrationErrors
{
    /// <summary>
    /// These two values are written by hand and differ from their constant names, while the three
    /// below use nameof and so equal their own names.
    /// </summary>
    public const string IncorrectNumberOfPolarizationsErrorCode = "IncorrectNumberOfPolarizations";

    public const string WrongPolarizationValueCode = "WrongPolarizationValue";

    public const string FirstPolarizationDoesNotHaveAValidValueErrorCode =
        nameof(FirstPolarizationDoesNotHaveAValidValueErrorCode);

    public const string SecondPolarizationDoesNotHaveAValidValueErrorCode =
        nameof(SecondPolarizationDoesNotHaveAValidValueErrorCode);

    public const string ThirdPolarizationDoesNotHaveAValidValueErrorCode =
        nameof(ThirdPolarizationDoesNotHaveAValidValueErrorCode);

    public static ValidationError RepetitionIndexCannotBeLessThanOne() =>
        ValidationError.Error(
            null,
            "Repetition index cannot be less than 1",
            nameof(RepetitionIndexCannotBeLessThanOne));

    public static ValidationError AllMeasurementsRequired() =>
        ValidationError.Error(
            null,
            "All measurements are required in order to complete calibration",
            nameof(AllMeasurementsRequired));

    public static ValidationError NotEnoughDataToCalculateCalibration() =>
        ValidationError.Error(
            null,
            "Not enough data to calculate calibration",
            nameof(NotEnoughDataToCalculateCalibration));

    public static ValidationError PolarizationCalculationsAreRequired() =>
        ValidationError.Error(
            null,
            "Polarization calculations are required in order to calculate uncertainty values",
            nameof(PolarizationCalculationsAreRequired));

    /// <summary>
    /// Both overloads share the code "InvalidPolarizationValue", so only the message tells them
    /// apart.
    /// </summary>
    public static ValidationError InvalidPolarizationValue(decimal polarizationValue) =>
        ValidationError.Error(
            null,
            $"Invalid polarization value {polarizationValue}",
            nameof(InvalidPolarizationValue));

    /// <summary>
    /// For a value of 500 and an expected value of 2000, the message reads "Invalid polarization
    /// value 500. Expected 2000."
    /// </summary>
    public static ValidationError InvalidPolarizationValue(decimal polarizationValue, decimal expectedPolarizationValue) =>
        ValidationError.Error(
            null,
            $"Invalid polarization value {polarizationValue}. Expected {expectedPolarizationValue}.",
            nameof(InvalidPolarizationValue));
}
