/*
 * Builds a string converter for an enum type by pairing each defined value with its ToString name
 * and passing that table, with the chosen case mode, to the map-based base class; Create is the
 * public way to get one.
 */
using System;
using System.Linq;

namespace PRIRONOR.ValueMap.EnumConverting
{
    public class CachedEnumConverter<TEnum> : MapBasedEnumConverter<TEnum> where TEnum : struct
    {
        internal CachedEnumConverter(StringCase stringCase)
        {
            var type = typeof(TEnum);

            // The struct constraint alone admits any value type, so this runtime check rejects
            // types that are not enums.
            if (!type.IsEnum)
            {
                throw new InvalidOperationException("This class can only be used for enums");
            }

            var map = Enum.GetValues(type).Cast<TEnum>().ToDictionary(x => x, x => x.ToString());
            SetMap(stringCase, map);
        }
    }

    public static class CachedEnumConverter
    {
        public static IEnumConverter<TEnum> Create<TEnum>(StringCase stringCase) where TEnum : struct
        {
            return new CachedEnumConverter<TEnum>(stringCase);
        }
    }
}
