/*
 * Setting names, numbered 0 to 10 in declared order. Inserting a member shifts the numbers of
 * every member after it.
 */
namespace NorreRo.PCC.LookupFiles
{
    public enum SettingName
    {
        Validation,
        SystemDefinition,
        SSDT_Part,
        OzoneSensor_Part,
        Transmitter_Part,
        Transmitter_Multiplier_From,
        Transmitter_Multiplier_To,
        Transmitter_Adder_From,
        Transmitter_Adder_To,
        MeasurementUnits,
        Reference
    }
}
