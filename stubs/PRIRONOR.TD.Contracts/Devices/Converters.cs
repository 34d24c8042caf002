// Stand-in for the PRIRONOR.TD.Contracts library (device data contracts), not served by any
// registry: converters between the device enums and their unit texts.
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    public interface IEnumConverter<T> where T : struct, Enum
    {
        T ConvertToEnum(string value);
        bool TryConvertToEnum(string value, out T result);
        string ConvertToString(T value);
    }

    /// <summary>
    /// Converts by a table: each member has its text (the first) and the other texts it accepts
    /// (case-insensitive).
    /// </summary>
    public class MapBasedEnumConverter<T> : IEnumConverter<T> where T : struct, Enum
    {
        private readonly IDictionary<T, string[]> _map;

        public MapBasedEnumConverter(IDictionary<T, string[]> map)
        {
            _map = map ?? throw new ArgumentNullException(nameof(map));
        }

        public T ConvertToEnum(string value)
        {
            if (TryConvertToEnum(value, out var result)) return result;
            throw new ArgumentOutOfRangeException(nameof(value), value, "No " + typeof(T).Name + " for this text");
        }

        public bool TryConvertToEnum(string value, out T result)
        {
            foreach (var pair in _map)
            {
                if (pair.Value.Any(v => string.Equals(v, value?.Trim(), StringComparison.OrdinalIgnoreCase)))
                {
                    result = pair.Key;
                    return true;
                }
            }
            result = default(T);
            return false;
        }

        public string ConvertToString(T value)
        {
            if (_map.TryGetValue(value, out var texts)) return texts[0];
            throw new ArgumentOutOfRangeException(nameof(value), value, "No text for this " + typeof(T).Name);
        }
    }

    public sealed class MassUnitOfMeasureConverter : MapBasedEnumConverter<MassUnitOfMeasure>
    {
        public static readonly MassUnitOfMeasureConverter Instance = new MassUnitOfMeasureConverter();

        public MassUnitOfMeasureConverter() : base(new Dictionary<MassUnitOfMeasure, string[]>
        {
            { MassUnitOfMeasure.Microgram, new[] { "µg", "μg", "ug" } },
            { MassUnitOfMeasure.Milligram, new[] { "mg" } },
            { MassUnitOfMeasure.Gram, new[] { "g" } },
            { MassUnitOfMeasure.Kilogram, new[] { "kg" } },
            { MassUnitOfMeasure.Ton_Metric, new[] { "t" } },
            { MassUnitOfMeasure.Pound, new[] { "lb", "lbs" } },
            { MassUnitOfMeasure.Ounce, new[] { "oz" } },
            { MassUnitOfMeasure.Carat, new[] { "ct" } },
            { MassUnitOfMeasure.Ton_Short, new[] { "ton" } },
            { MassUnitOfMeasure.Ton_Long, new[] { "lt" } },
        })
        {
        }
    }

    public sealed class LengthUnitOfMeasureConverter : MapBasedEnumConverter<LengthUnitOfMeasure>
    {
        public static readonly LengthUnitOfMeasureConverter Instance = new LengthUnitOfMeasureConverter();

        public LengthUnitOfMeasureConverter() : base(new Dictionary<LengthUnitOfMeasure, string[]>
        {
            { LengthUnitOfMeasure.Millimeter, new[] { "mm" } },
            { LengthUnitOfMeasure.Centimeter, new[] { "cm" } },
            { LengthUnitOfMeasure.Meter, new[] { "m" } },
            { LengthUnitOfMeasure.Inch, new[] { "in" } },
            { LengthUnitOfMeasure.Foot, new[] { "ft" } },
        })
        {
        }
    }

    public sealed class SpeedUnitOfMeasureConverter : MapBasedEnumConverter<SpeedUnitOfMeasure>
    {
        public static readonly SpeedUnitOfMeasureConverter Instance = new SpeedUnitOfMeasureConverter();

        public SpeedUnitOfMeasureConverter() : base(new Dictionary<SpeedUnitOfMeasure, string[]>
        {
            { SpeedUnitOfMeasure.MetersPerMinute, new[] { "m/min" } },
            { SpeedUnitOfMeasure.MetersPerSecond, new[] { "m/s" } },
            { SpeedUnitOfMeasure.FeetPerMinute, new[] { "ft/min" } },
        })
        {
        }
    }
}
