/*
 * Temperature unit: Celsius (0), Fahrenheit (1) or Kelvin (2).
 */
namespace PRIRONOR.Certificates.Shared.Enums
{
    public enum TemperatureUnitsOfMeasure {
        Celsius = 0,
        Fahrenheit = 1,
        Kelvin = 2
    }
}
