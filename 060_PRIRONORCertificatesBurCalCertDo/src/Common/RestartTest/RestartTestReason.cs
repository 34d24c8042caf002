namespace PRIRONOR.Certificates.BurCalCert.Domain.Common.RestartTest;

/// <summary>
/// Reason for restarting a test 
/// </summary>
public enum RestartTestReason
{
    /// <summary>
    /// test was interrupted externally
    /// </summary>
    TestWasInterruptedExternally,

    /// <summary>
    /// Technical malfunction of device or software
    /// </summary>
    TechnicalMalfunctionOfDeviceOrSoftware,

    /// <summary>
    /// Incorrect test setup
    /// </summary>
    IncorrectTestSetup,

    /// <summary>
    /// Environmental disturbance caused an issue with the readings
    /// </summary>
    EnvironmentalDisturbanceCausedAnIssueWithTheReadings,

    /// <summary>
    /// Handling error
    /// </summary>
    HandlingError,

    /// <summary>
    /// Failure of tests requires troubleshooting
    /// </summary>
    FailureOfTestsRequiresTroubleShooting,

    // The reasons the restart dialog gives (value change reasons) that the restart carries on.
    WrongConditions,

    BetterValue,

    LimitToleranceExceeded,

    FunctionControlNotOk,

    NewTitrationVessel,

    NewEquipment,
}
