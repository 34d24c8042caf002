/*
 * Converts a flags enum value into one Property row per set single-bit member, and converts such
 * rows back into the enum. Member names are stored upper-cased. Rows are numbered from indexStart
 * in the order Enum.GetValues returns the members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters.Impl
{
  public static class FlagsEnumPropertyComposer
  {
    public static IEnumerable<Property> DecomposeEnum<TEnum>(TEnum enumValue, string propertyTypeName, int indexStart = 0, bool includeZero = false) where TEnum : Enum
    {
      var values = Enum.GetValues(typeof(TEnum));
      var index = indexStart;

      foreach (TEnum value in values)
      {
        var intValue = ToInt(value);

        if (!includeZero && intValue == 0)
          continue;

        // Only single-bit members are emitted, so combined members are skipped. For example, with
        // A=1, B=2, AB=3, C=4 and the value A|C, the rows are A with No 0 and C with No 1. A zero
        // member passes both tests when includeZero is set.
        if (IsPowerOfTwo(intValue) && enumValue.HasFlag(value))
          yield return new Property
          {
            Value = value.ToString().ToUpper(),
            Type = propertyTypeName,
            No = index++
          };
      }
    }

    /// <summary>
    /// Starts from initial and ORs in each named member. An unknown or differently cased name
    /// throws ArgumentException, and an empty sequence returns initial unchanged.
    /// </summary>
    public static TEnum ComposeEnum<TEnum>(IEnumerable<string> stringValues, TEnum initial = default(TEnum)) where TEnum : Enum
    {
      var dict = Enum.GetValues(typeof(TEnum))
        .Cast<TEnum>()
        .ToDictionary(x => x.ToString().ToUpper());

      var result = ToInt(initial);

      foreach (var stringValue in stringValues)
      {
        if (!dict.TryGetValue(stringValue, out var value))
          throw new ArgumentException($"Unable to map value {stringValue} to enum {typeof(TEnum)}");
        var intValue = ToInt(value);

        result |= intValue;
      }

      return (TEnum) (object) result;
    }

    private static int ToInt(Enum enumValue)
    {
      // Unboxing to int works only for enums whose underlying type is int; any other underlying
      // type throws InvalidCastException.
      return (int) (object) enumValue;
    }

    private static bool IsPowerOfTwo(int x)
    {
      // True for zero as well as for every power of two, because x & (x - 1) clears the lowest set
      // bit. For example, 4 & 3 is 0, but 6 & 5 is 4.
      return (x & (x - 1)) == 0;
    }
  }
}
