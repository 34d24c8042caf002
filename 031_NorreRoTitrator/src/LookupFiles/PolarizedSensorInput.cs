/// <summary>
/// Kinds of input a PolarizedSensorInput test point can be set to.
/// </summary>
public enum SensorInputType
{
    CurrentSource,
    VoltageSource,
    SensorInput
}

namespace NorreRo.Titrator.LookupFiles
{
    public class PolarizedSensorInput : TestPoint
    {
        public SensorInputType SensorInput { get; set; }
    }
}
