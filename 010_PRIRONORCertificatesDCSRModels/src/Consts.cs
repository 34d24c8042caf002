/*
 * Shared temperature unit labels for Celsius and Fahrenheit, as display strings.
 */
namespace PRIRONOR.Certificates.DCSR.Models
{
    public class Consts
    {
        public const string CelsiusDegrees = "°C";
        public const string FahrenheitDegrees = "°F";
    }
}
