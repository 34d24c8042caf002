namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

/// <summary>
/// Represents status of calibration command.
/// </summary>
public enum LarsActionsState
{
    /// <summary>
    /// The step of pressing OK is not completed yet
    /// </summary>
    NotReadyForSendConfig = 0,

    /// <summary>
    /// Ready to send the command
    /// </summary>
    ReadyForSendConfig = 1,

    /// <summary>
    /// Result of calibration will be gotten soon
    /// </summary>
    ReadyForGetResults = 2,

    /// <summary>
    /// Success
    /// </summary>
    Succeeded = 3,

    /// <summary>
    /// Failure
    /// </summary>
    Failed = 4,

    /// <summary>
    /// The name the measurement groups coordinator gives the first state.
    /// </summary>
    NotReadyForMeasurement = NotReadyForSendConfig,
    Completed = Succeeded,

    /// <summary>
    /// The names the LARS actions provider gives the states in which its buttons act.
    /// </summary>
    SendConfig = ReadyForSendConfig,
    FetchResult = ReadyForGetResults,
}
