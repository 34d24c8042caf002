/*
 * Converts a weight given in grams into the requested mass unit with the supplied conversion, then
 * rounds the result with RoundTo(10).
 */
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.CommonUi.Screens.TestLoadLookup.Extensions
{
  internal static class WeightValuesExtensions
  {
    public static decimal ConvertGramsToWeightInUoM(this decimal weightInGrams, MassUnitOfMeasure uom, IWeightUnitConversion conversion)
    {
      return conversion.Convert(weightInGrams, MassUnitOfMeasure.Gram, uom).RoundTo(10);
    }
  }
}
