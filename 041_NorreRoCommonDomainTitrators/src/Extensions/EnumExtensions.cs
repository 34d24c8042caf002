/*
 * Enum helpers: one reads an attribute declared on an enum member through reflection, the other
 * tests a value against a set.
 */
using System;
using System.Linq;
using System.Reflection;

namespace NorreRo.Common.Domain.Titrators.Extensions
{
    public static class EnumExtensions
    {
        public static T GetAttribute<T>(this Enum enumValue) where T : Attribute
        {
            if (enumValue == null)
                return default;
            var type = enumValue.GetType();
            // Enum.GetName returns null for a value with no named member, such as a combined flags
            // value, and GetField(null) then throws ArgumentNullException.
            var rawField = type.GetField(Enum.GetName(type, enumValue));
            return rawField?.GetCustomAttribute<T>();
        }

        public static bool HasAny(this Enum enumValue, params Enum[] values)
        {
            if (enumValue == null || values == null || !values.Any())
                return false;
            // Uses Equals, not a bit test, so HasAny(A|B, A) is false.
            return values.Any(en => en?.Equals(enumValue) == true);
        }
    }
}
