namespace PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects
{
    /// <summary>
    /// Why a calibration test was restarted; the audit trail stores the name. The first six are
    /// the reasons the restart dialog offers; each Need* member matches the value-change reason
    /// of the same name.
    /// </summary>
    public enum RestartTestReason
    {
        TestWasInterruptedExternally,
        TechnicalMalfunctionOfDeviceOrSoftware,
        IncorrectTestSetup,
        EnvironmentalDisturbanceCausedAnIssueWithTheReadings,
        HandlingError,
        FailureOfTestsRequiresTroubleShooting,
        NeedSystemLeakStep,
        NeedLowPressureStep,
        NeedHighPressureStep,
        NeedAutomaticPointTrimming,
        NeedTemperatureEquilibrationStepStart,
        NeedTemperatureMeasurementStepStart
    }
}
