// Stand-in for the PRIRONOR.TD.Contracts library (device data contracts), not served by any
// registry: converters between the device unit enums and their unit texts, on the ValueMap
// enum-converter base (part 085).
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    public sealed class MassUnitOfMeasureConverter : MapBasedEnumConverter<MassUnitOfMeasure>, IEnumConverter<MassUnitOfMeasure>
    {
        public static readonly MassUnitOfMeasureConverter Instance = new MassUnitOfMeasureConverter();

        public MassUnitOfMeasureConverter()
        {
            SetMap(StringCase.Sensitive, new Dictionary<MassUnitOfMeasure, string>
            {
                { MassUnitOfMeasure.Microgram, "µg" },
                { MassUnitOfMeasure.Milligram, "mg" },
                { MassUnitOfMeasure.Gram, "g" },
                { MassUnitOfMeasure.Kilogram, "kg" },
                { MassUnitOfMeasure.Ton_Metric, "t" },
                { MassUnitOfMeasure.Pound, "lb" },
                { MassUnitOfMeasure.Ounce, "oz" },
                { MassUnitOfMeasure.Carat, "ct" },
                { MassUnitOfMeasure.Ton_Short, "ton" },
                { MassUnitOfMeasure.Ton_Long, "LT" },
            });
        }

        // The program writes a microgram with the micro sign or the Greek mu (063's WeightUnit gives "μg" first).
        public new MassUnitOfMeasure ConvertToEnum(string value) => base.ConvertToEnum(value?.Replace('\u03BC', '\u00B5'));

        public new bool TryConvertToEnum(string value, out MassUnitOfMeasure result) => base.TryConvertToEnum(value?.Replace('\u03BC', '\u00B5'), out result);
    }

    /// <summary>The device registry's model type texts, which name the device types.</summary>
    public sealed class DeviceTypeConverter : MapBasedEnumConverter<DeviceType>
    {
        public static readonly DeviceTypeConverter Instance = new DeviceTypeConverter();

        public DeviceTypeConverter()
        {
            SetMap(StringCase.Insensitive, Enum.GetValues(typeof(DeviceType)).Cast<DeviceType>().ToDictionary(x => x, x => x.ToString()));
        }
    }

    public sealed class LengthUnitOfMeasureConverter : MapBasedEnumConverter<LengthUnitOfMeasure>
    {
        public static readonly LengthUnitOfMeasureConverter Instance = new LengthUnitOfMeasureConverter();

        public LengthUnitOfMeasureConverter()
        {
            SetMap(StringCase.Sensitive, new Dictionary<LengthUnitOfMeasure, string>
            {
                { LengthUnitOfMeasure.Millimeter, "mm" },
                { LengthUnitOfMeasure.Centimeter, "cm" },
                { LengthUnitOfMeasure.Meter, "m" },
                { LengthUnitOfMeasure.Inch, "in" },
                { LengthUnitOfMeasure.Foot, "ft" },
            });
        }
    }

    public sealed class SpeedUnitOfMeasureConverter : MapBasedEnumConverter<SpeedUnitOfMeasure>
    {
        public static readonly SpeedUnitOfMeasureConverter Instance = new SpeedUnitOfMeasureConverter();

        public SpeedUnitOfMeasureConverter()
        {
            SetMap(StringCase.Sensitive, new Dictionary<SpeedUnitOfMeasure, string>
            {
                { SpeedUnitOfMeasure.MetersPerMinute, "m/min" },
                { SpeedUnitOfMeasure.MetersPerSecond, "m/s" },
                { SpeedUnitOfMeasure.FeetPerMinute, "ft/min" },
            });
        }
    }
}
