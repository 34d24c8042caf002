namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

/// <summary>
/// The unit a sensor calibration reading is taken in: the multimeter reads voltage, the sensor
/// current.
/// </summary>
public enum DSensUnitOfMeasure
{
    Milivolt,
    Microamper
}
