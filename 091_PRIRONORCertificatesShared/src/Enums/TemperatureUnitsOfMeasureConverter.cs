/*
 * Maps temperature units to their symbols through the map-based converter base class. Celsius is
 * °C, Fahrenheit is °F and Kelvin is K.
 */
using System.Collections.Generic;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Enums
{
    public class TemperatureUnitsOfMeasureConverter : MapBasedEnumConverter<TemperatureUnitsOfMeasure>
    {
        public TemperatureUnitsOfMeasureConverter()
        {
            SetMap(StringCase.Upper, new Dictionary<TemperatureUnitsOfMeasure, string>()
            {
                [TemperatureUnitsOfMeasure.Celsius] = "°C", [TemperatureUnitsOfMeasure.Fahrenheit] = "°F", [TemperatureUnitsOfMeasure.Kelvin] = "K"
            });
        }

        /// <summary>
        /// Shared instance. The constructor is public, so separate instances can also be created.
        /// </summary>
        public static readonly TemperatureUnitsOfMeasureConverter Instance = new TemperatureUnitsOfMeasureConverter();
    }
}
