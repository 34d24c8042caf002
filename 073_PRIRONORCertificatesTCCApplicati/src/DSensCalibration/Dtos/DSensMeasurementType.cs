namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    /// <summary>
    /// Tells which source a DSens measurement came from.
    /// </summary>
    public enum DSensMeasurementType
    {
        DMM,
        Sensor,

        // The sensor's readings without and with polarization current (the audit stores them so).
        UnPolarized,
        Polarized
    }
}
