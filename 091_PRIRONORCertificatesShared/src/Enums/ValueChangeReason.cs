namespace PRIRONOR.Certificates.Shared.Enums
{
    public enum ValueChangeReason
    {
        Init = 0,
        ReadingCopy,
        EnvDisturbance,
        IncorrectLoadLocation,
        IncorrectWeight,
        IncorrectLoad,
        TareChanged,
        ShapeChanged,
        DeviceNotSettled,
        ImproperlyTransposedReadingOrTypo,
        CancelInterrupted,
        CancelTechnicalSoftwareDeviceMalfunction,
        CancelIncorrectTestSetupParams,
        HandlingError,

        /// <summary>
        /// These pinned values continue from HandlingError, which is implicitly 13. Inserting a
        /// member above would renumber the earlier members but not these.
        /// </summary>
        FailureRequiresTroubleshooting = 14,
        DataPointUpdateLimitExceeded = 15,
        IncorrectTestConfiguration = 16,
        RecordedDataChanged,
        UpdatedBySetup,
        UpdateLoadValue,
        NewReadingAddition,
        Rounding,
        ReadingExportConfirmation,
        // The restart reasons of the titrator calibrations (the TCC module's RestartTestReason).
        NeedSystemLeakStep,
        NeedLowPressureStep,
        NeedHighPressureStep,
        NeedAutomaticPointTrimming,
        NeedTemperatureEquilibrationStepStart,
        NeedTemperatureMeasurementStepStart,
        // The restart reasons of the burette calibration (the BurCalCert module's RestartTestReason).
        WrongConditions,
        BetterValue,
        LimitToleranceExceeded,
        FunctionControlNotOk,
        NewTitrationVessel,
        NewEquipment,
        // The reasons the indication and test load screens give: a normal entry, a change of an
        // already confirmed value, and a test load the user typed.
        Operation,
        Alternate,
        UserInput,
    }
}
