/*
 * Chooses the weight baskets whose nominal total comes closest to a requested gram value without
 * going over it. A single basket that matches exactly wins at once; otherwise every combination is
 * scanned, the best sum is kept, and the scan stops on an exact hit. Any exception is logged and
 * gives the same result as no fit: an empty array and zero.
 */
using System;
using System.Linq;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl
{
    public class CombinativeWholeBasketStrategy : IFillWholeBasketStrategy
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public (WeightSetDto[], decimal) FillWholeBaskets(WeightSetDto[] weightBaskets, decimal valueInGrams)
        {
            decimal totalWeight = default;
            WeightSetDto[] weights = null;

            try
            {
                var weightDto = weightBaskets.FirstOrDefault(x => x.TotalNominalInGrams == valueInGrams);
                if (weightDto != null) return (new[] { weightDto }, weightDto.TotalNominalInGrams);

                // Combinations of one or more baskets are tried; the number of combinations grows
                // exponentially with the basket count.
                foreach (var weightSet in weightBaskets.ItemCombinations(1, int.MaxValue))
                {
                    var weightSetDtos = weightSet as WeightSetDto[] ?? weightSet.ToArray();
                    var sum = weightSetDtos.Sum(w => w.TotalNominalInGrams);
                    // Sums above the target or below the best so far are skipped, and an equal sum
                    // replaces the earlier pick. Example: baskets of 100, 200 and 500 with a
                    // target of 350 end with 100 plus 200, for a total of 300.
                    if (sum > valueInGrams || sum < totalWeight) continue;
                    totalWeight = sum;
                    weights = weightSetDtos;

                    if (totalWeight == valueInGrams) break;
                }
            }
            catch (Exception e)
            {
              Logger.Error($"Error while choosing weight sets for {valueInGrams}", e);
            }

            if (weights != null) return (weights, totalWeight);
            return (Array.Empty<WeightSetDto>(), 0);
        }
    }
}
