namespace PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects
{
    /// <summary>
    /// Why a calibration test was restarted; the audit trail stores the name. Each member matches
    /// the value-change reason of the same name.
    /// </summary>
    public enum RestartTestReason
    {
        NeedSystemLeakStep,
        NeedLowPressureStep,
        NeedHighPressureStep,
        NeedAutomaticPointTrimming,
        NeedTemperatureEquilibrationStepStart,
        NeedTemperatureMeasurementStepStart
    }
}
