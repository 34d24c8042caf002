namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    /// <summary>
    /// Tells which source a DSens measurement came from.
    /// </summary>
    public enum DSensMeasurementType
    {
        DMM,
        Sensor
    }
}
