// Stand-in for the PRIRONOR.TD.Contracts library (device data contracts), not served by any
// registry: the device enums the program calls. Where callers of different versions name the
// same member differently, the names are aliases of one value.
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    public enum MassUnitOfMeasure
    {
        Unknown = 0,
        Unspecified = Unknown,
        Microgram = 1,
        Micrograms = Microgram,
        Milligram = 2,
        Milligrams = Milligram,
        Gram = 3,
        Grams = Gram,
        Kilogram = 4,
        Kilograms = Kilogram,
        Kg = Kilogram,
        Ton_Metric = 5,
        MetricTon = Ton_Metric,
        Tonne = Ton_Metric,
        Pound = 6,
        Pounds = Pound,
        Ounce = 7,
        Ounces = Ounce,
        Carat = 8,
        Ton_Short = 9,
        Ton = Ton_Short,
        Ton_Long = 10,
        /// <summary>Pounds whose readings are rounded hard to the device's readability.</summary>
        PoundsHardRounding = 11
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

    /// <summary>The kind of weighing device (device model types and tolerance schemes).</summary>
    public enum DeviceType
    {
        Unknown = 0,
        Unsupported,
        Scale,
        Balance,
        A,
        A_SpecialTolerance,
        F1,
        F1_SpecialTolerance,
        F2,
        F2_SpecialTolerance,
        M1,
        M1_SpecialTolerance,
        M2,
        M2_SpecialTolerance,
        M3,
        M3_SpecialTolerance,
        M3000,
        EP2,
        EP2SpecialTolerance,
        EP2X,
        EP2XSpecialTolerance,
        EP2_AlternateUnits,
        EP3_AlternateUnits,
        EP3_NewMethod,
        EP3_SpecialTolerance,
        EP15_Unspecified,
        EP25_Unspecified
    }

    public enum InstrumentType
    {
        Unknown = 0,
        Undefined = Unknown,
        Standard,
        SubStandard,
        Customer,
        Other,
        ScaleReadout,
        PowerMeter,
        PowerSensor,
        NTEPClassIII,
        OIMLClassIII,
        NetReceptor,
        Tared
    }

    /// <summary>Accuracy class of a weighing device.</summary>
    public enum DeviceClass
    {
        None = 0,
        NotSet = None,
        I,
        II,
        III,
        IIII,
        IIIII,
        IIIL,
        IIIHD,
        /// <summary>Stated as not applicable ("N/A"), unlike None (no class given).</summary>
        Unspecified
    }

    public enum AutomaticWeighingType
    {
        Unknown = 0,
        Catch,
        Check,
        Gfiller,
        Wim,
        /// <summary>An article weigher.</summary>
        Article
    }
}
