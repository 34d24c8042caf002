/*
 * Temperature scales a recorded temperature can be given in.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum TemperatureUnitOfMeasures
    {
        Celsius,
        Fahrenheit,
    }
}
