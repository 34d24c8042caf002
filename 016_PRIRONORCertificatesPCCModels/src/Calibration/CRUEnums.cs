namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    /// <summary>
    /// Which CRU constant an entry holds: the cell constant or a temperature constant.
    /// </summary>
    public enum CRUConstantType
    {
        Cell,
        Temperature,
        Temperature_2,
    }

    /// <summary>
    /// The name key of a CRU sensor comparison row.
    /// </summary>
    public enum SensorEntryKey
    {
        ConductivityCompensated,
        ConductivityUncompensated,
        ResistivityCompensated,
        ResistivityUncompensated,
        Uncompensated,
        Temperature,
    }
}
