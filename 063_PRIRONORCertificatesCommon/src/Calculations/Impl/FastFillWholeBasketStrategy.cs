using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Calculations.Impl
{
  /// <summary>
  /// An optimized version for the code from the LegacyFillWholeBasketStrategy.
  /// Based on the real testing data from the EASy this version shows better performance with the mass values
  /// that have significant amount of variations
  /// </summary>
  public class FastFillWholeBasketStrategy : IFillWholeBasketStrategy
  {
    /// <summary>
    /// Returns the basket combination whose total comes closest to the target without going over.
    /// It returns an empty result for a zero target or when no combination fits.
    /// </summary>
    public (WeightEquipment[] equipment, double value) FillWholeBaskets(WeightEquipment[] weightBaskets, double valueInGrams)
    {
      var maxValue = 0d;
      Extensions.ICombination bestFilling = null;

      if(!valueInGrams.AlmostEqual(0))
      {
        // A single basket that matches exactly is returned before any combination search.
        var directBasketMatch = weightBaskets.FirstOrDefault(x => x.TotalWeight.AlmostEqual(valueInGrams));
        if(directBasketMatch != null)
        {
          return (new[] { directBasketMatch }, directBasketMatch.TotalWeight);
        }

        foreach (var combination in weightBaskets.WeightSetCombinationsNotHeavierThan(valueInGrams))
        {
          if (combination.Total > maxValue)
          {
            maxValue = combination.Total;
            bestFilling = combination;
            // An exact fill cannot be improved, so the search stops early.
            if (maxValue.AlmostEqual(valueInGrams))
            {
              break;
            }
          }
        }
      }

      if (bestFilling != null)
      {
        return (bestFilling.ToArray(), maxValue);
      }
      return (Array.Empty<WeightEquipment>(), 0d);
    }
  }
}
