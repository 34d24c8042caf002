/*
 * Picks the set of whole weight baskets whose total comes closest to a target mass without going
 * over it, and returns those baskets with their summed weight.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Calculations.Impl
{
  public class LegacyFillWholeBasketStrategy : IFillWholeBasketStrategy
  {
    public (WeightEquipment[] equipment, double value) FillWholeBaskets(WeightEquipment[] weightBaskets, double valueInGrams)
    {
      var maxValue = 0d;
      WeightEquipment[] bestFilling = null;

      // A zero target skips the search and yields an empty array with 0.
      if (!valueInGrams.AlmostEqual(0))
      {
        var directBasketMatch = weightBaskets.FirstOrDefault(x => x.TotalWeight.AlmostEqual(valueInGrams));
        if (directBasketMatch != null)
        {
          return (new[] { directBasketMatch }, directBasketMatch.TotalWeight);
        }

        // Every combination is scanned. A later one replaces the best only with a strictly larger
        // total that does not exceed the target, so on ties the earlier one is kept, and an exact
        // hit ends the scan.
        foreach (var (equipment, value) in weightBaskets.WeightSetCombinations())
        {
          if (value.LessThanOrAlmostEqual(valueInGrams) && value > maxValue)
          {
            maxValue = value;
            bestFilling = equipment;
            if (maxValue.AlmostEqual(valueInGrams))
            {
              break;
            }
          }
        }
      }

      if (bestFilling != null)
      {
        return (bestFilling, maxValue);
      }

      return (Array.Empty<WeightEquipment>(), 0d);
    }
  }
}
