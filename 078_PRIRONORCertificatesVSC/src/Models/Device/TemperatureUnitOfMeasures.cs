namespace PRIRONOR.Certificates.VSC.Models.Device
{
    /// <summary>
    /// Describees the units of temperature.
    /// </summary>
    public enum TemperatureUnitOfMeasures
    {
        /// <summary>
        /// Represents degrees Celsius.
        /// </summary>
        Celsius,
        
        /// <summary>
        /// Represents degrees Fahrenheit.
        /// </summary>
        Fahrenheit
    }
}
