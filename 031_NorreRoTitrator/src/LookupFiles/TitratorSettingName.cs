/*
 * Names the titrator settings. No values are assigned, so members are numbered from 0 in
 * declaration order, and inserting or reordering members shifts the numbers of every member after
 * them.
 */
namespace NorreRo.Titrator.LookupFiles
{
    public enum TitratorSettingName
    {
        /// <summary>
        /// If these values are stored or parsed by name, renaming a member breaks that lookup; if
        /// they are stored by number, reordering does.
        /// </summary>
        InterchangeableBoardDetails,
        DosingUnitDetails,
        BuretteTestEnabled,
        MainIntegratedBoardRequirement,
        DriveIntegratedBoardRequirement,
        SensorIntegratedBoardRequirement,
        phSensorInput,
        PolarizedVoltametricSensor,
        ConductivitySensorInput,
        PolarizedAmperometricSensor,
        Pt1000TemperetureSensorInput,
        NtcTemperatureSensor,
        GeneratorCurrent,
        MaxNumberOfDosingUnitTests,
        StrokeOfBurette,
        StrokeOfBuretteSummary,
        StrokeOfBuretteAsLeft,
        SpecifiedVolumeDetails,
        IsMeasuredValueTestEnabled,
        MeasuredValue,
        TitratorEquipmentDetails,
        MeasuredOvenTemperature,
        IsMeasuredOvenTemperatureTestEnabled,
        IsTemperatureStabilityTestEnabled,
        CarrierGasFlow,
        SerialNoOnGlassDetails,
        IsBuretteTypeComboVisible,
        SerialNumberOnGlassRequired
    }
}
