// Stand-in for the PRIRONOR.TD.Contracts library (device data contracts), not served by any
// registry: the enums the program calls.
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    public enum MassUnitOfMeasure
    {
        Unknown = 0,
        Microgram,
        Milligram,
        Gram,
        Kilogram,
        Ton_Metric,
        Pound,
        Ounce,
        Carat,
        Ton_Short,
        Ton_Long
    }

    public enum LengthUnitOfMeasure
    {
        Unknown = 0,
        Millimeter,
        Centimeter,
        Meter,
        Inch,
        Foot
    }

    public enum TemperatureUnitOfMeasure
    {
        Unknown = 0,
        Celsius,
        Fahrenheit
    }

    public enum SpeedUnitOfMeasure
    {
        Unknown = 0,
        MetersPerMinute,
        MetersPerSecond,
        FeetPerMinute
    }
}
