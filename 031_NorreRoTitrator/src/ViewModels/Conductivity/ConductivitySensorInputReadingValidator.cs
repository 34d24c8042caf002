/*
 * Validates conductivity readings with the titrator reading validator's rules unchanged.
 */
namespace NorreRo.Titrator.ViewModels.Conductivity
{
    public class ConductivitySensorInputReadingValidator : TitratorReadingValidator<ConductivitySensorInputReading>
    {
    }
}
