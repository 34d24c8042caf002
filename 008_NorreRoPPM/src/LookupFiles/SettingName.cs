/*
 * Setting names; values follow declaration order from Validation = 0, so reordering the members
 * changes their numeric values.
 */
namespace NorreRo.PPM.LookupFiles
{
    public enum SettingName
    {
        Validation = 0,
        MaintenanceType,
        CalibrationType,
        SystemDefinition_Information,
        SystemDefinition_InstrumentType,
        TasksPerformed,
        CalibrationFlowMeter,
        CalibrationConductivity,
        CalibrationData
    }
}
