/*
 * Chooses weights from the available equipment so their nominal values add up to a target mass in
 * grams. Whole baskets are tried first through the injected fill strategy, then single weights
 * from the baskets it left out, then weights from non-basket sets. All passes add to one running
 * total and one selection list, and they stop at an exact match. Picks from a set are gathered
 * into a clone of that set whose Details hold only the chosen weights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Calculations.Impl
{
  public class WeightSelection : IWeightSelection
  {
    private readonly IFillWholeBasketStrategy _fillWholeBasketStrategy;

    public WeightSelection(IFillWholeBasketStrategy fillWholeBasketStrategy)
    {
      _fillWholeBasketStrategy = fillWholeBasketStrategy;
    }

    public IList<WeightEquipment> SelectAppropriateWeightSets(
      IEnumerable<WeightEquipment> equipment,
      double valueInGrams,
      bool useCmv)
    {
      var selectedWeightSets = new List<WeightEquipment>();

      var availableWeightSets = equipment as WeightEquipment[] ?? equipment.ToArray();

      // Primary baskets come first, then the rest by Order; this order decides which baskets the
      // strategy and the later pass consider first.
      var sortedWeightSets = availableWeightSets.Where(x => x.IsWeightBasket)
        .OrderByDescending(x => x.IsPrimary)
        .ThenBy(x => x.Order)
        .ToArray();

      // Only baskets no heavier than the target are offered, because a heavier one can never be
      // part of a filling that stays within it.
      var bestFilling = _fillWholeBasketStrategy.FillWholeBaskets(sortedWeightSets.Where(x => x.TotalWeight.LessThanOrAlmostEqual(valueInGrams)).ToArray(), valueInGrams);
      selectedWeightSets.AddRange(bestFilling.equipment);
      var maxPossible = bestFilling.value;

      if (maxPossible.AlmostEqual(valueInGrams))
      {
        return selectedWeightSets;
      }

      // Baskets the strategy left out, including those heavier than the target, can still
      // contribute single weights below.
      var remainingWeightSets = sortedWeightSets.Except(bestFilling.equipment);

      foreach (var remainingWeightSet in remainingWeightSets)
      {
        WeightEquipment cachedWeightEquipment = null;

        // First check basket for potential usage
        bool useBasket = (valueInGrams - maxPossible) >= (remainingWeightSet.TotalWeight * 0.5);

        // A basket-type detail is offered only when the remaining gap is at least half the
        // basket's total weight. For example, with a target of 1000 g, 600 g filled and a 700 g
        // basket, 400 ≥ 350, so it is offered. Offered details go basket first, then by largest
        // nominal.
        var weights = remainingWeightSet.Details
          .Where(d => useBasket && d.IsWeightBasket || !d.IsWeightBasket) // baskets are only taken when they may be used
          .OrderBy(d => d.IsWeightBasket ? 0 : 1)
          .ThenByDescending(x => x.Nominal)
          .ThenBy(d => d.Order);

        foreach (var detail in weights)
        {
          var addCondition = maxPossible + detail.Nominal;
          if (addCondition.LessThanOrAlmostEqual(valueInGrams))
          {
            if (cachedWeightEquipment == null)
            {
              // The clone is made only when this basket's first weight fits, so baskets that
              // contribute nothing add no entry.
              cachedWeightEquipment = remainingWeightSet.BinaryClone();
              cachedWeightEquipment.Details.Clear();
              selectedWeightSets.Add(cachedWeightEquipment);
            }

            cachedWeightEquipment.Details.Add(detail);
            maxPossible += detail.Nominal;

            if (maxPossible.AlmostEqual(valueInGrams))
            {
              return selectedWeightSets;
            }
          }
        }
      }

      var elements = from ws in availableWeightSets.Where(x => !x.IsWeightBasket)
                     from w in ws.Details
                     select new
                     {
                       WeightSet = ws,
                       Weight = w
                     };

      // At this point it could be a scenario than we need use same weight from the the Weight set with
      // 1.66666 index (not the case for CMV)
      // Based on the scenario, maybe we could use the sorting based on the iterability as well
      // For performance reasons we would need to require max possible value when selecting weight subsets (use the same weight not more than 2 times)

      var qry =
        from setItem in elements
        where setItem.Weight.Nominal.ActualValue.LessThanOrAlmostEqual(valueInGrams)
          && (!useCmv || setItem.Weight.Conventional.HasValue())
        orderby setItem.Weight.Nominal descending,
          setItem.WeightSet.IsPrimary descending,
          setItem.WeightSet.Order,
          setItem.Weight.Order
        select setItem;

      WeightEquipment cachedSetItem = null;

      using (var enumerator = qry.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          var detail = enumerator.Current;
          if ((maxPossible + detail.Weight.Nominal).LessThanOrAlmostEqual(valueInGrams))
          {
            // The cached set is reused while picks come from the same equipment number. Otherwise
            // any existing clone for that number is looked up, so each set appears once in the
            // result.
            if (cachedSetItem?.EquipmentNumber != detail.WeightSet.EquipmentNumber)
            {
              cachedSetItem = selectedWeightSets.FirstOrDefault(x => x.EquipmentNumber == detail.WeightSet.EquipmentNumber);
            }

            if (cachedSetItem == null)
            {
              cachedSetItem = detail.WeightSet.BinaryClone();
              cachedSetItem.Details.Clear();
              selectedWeightSets.Add(cachedSetItem);
            }

            cachedSetItem.Details.Add(detail.Weight);
            maxPossible += detail.Weight.Nominal;
          }

          if (maxPossible.AlmostEqual(valueInGrams))
          {
            break;
          }
        }
      }

      // When no exact match was found, the list holds whatever fitted, summing to less than the
      // target, and may be empty.
      return selectedWeightSets;
    }

    public IList<WeightEquipment.Detail> SelectAppropriateWeights(
      IEnumerable<WeightEquipment> equipment,
      double valueInGrams,
      bool useCmv)
    {
      var selectedEquipment = SelectAppropriateWeightSets(equipment, valueInGrams, useCmv);
      // An empty selection yields a new empty list instead of null.
      if (selectedEquipment == null || selectedEquipment.Count == 0)
      {
        return new List<WeightEquipment.Detail>();
      }

      return selectedEquipment.SelectMany(x => x.Details).ToList();
    }

    public CmvResult GetCmv(IEnumerable<WeightEquipment> equipment, double value, string uom, bool useCmv)
    {
      CmvResult result = new CmvResult();

      // With useCmv the conventional value is summed, and a missing value counts as 0; otherwise
      // the nominal value is used.
      Func<WeightEquipment.Detail, bool, decimal> valFunc = (w, u) => (decimal)(double)(u ? (w.Conventional ?? 0) : w.Nominal);

      var valueInGrams = UnitConversionInstance.WeightConverter.Convert(value, uom, WeightUnit.Gram);

      var selectedWeightEquipment = SelectAppropriateWeights(equipment, valueInGrams, useCmv);
      var valueToDisplay = selectedWeightEquipment.Select(x => valFunc(x, useCmv));
      result.Load = value;
      result.Cmv = UnitConversionInstance.WeightConverter.Convert((double)valueToDisplay.Sum(), WeightUnit.Gram, uom);
      // IsValid compares nominal sums with the requested grams even when Cmv reports conventional
      // values, so it is true only when the chosen weights reach the load exactly.
      result.IsValid = valueInGrams.AlmostEqual((double)selectedWeightEquipment.Sum(x => (decimal)(double)x.Nominal));

      return result;
    }
  }
}
