namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ErrorCodes;

/// <summary>
/// The error codes of the sensor calibration's checks; the validation errors carry their names.
/// </summary>
public enum DSensValidationErrorCodes
{
    IncorrectNumberOfPolarizations,
    FirstPolarizationDoesNotHaveAValidValueErrorCode,
    SecondPolarizationDoesNotHaveAValidValueErrorCode,
    ThirdPolarizationDoesNotHaveAValidValueErrorCode,
    WrongPolarizationValue
}
