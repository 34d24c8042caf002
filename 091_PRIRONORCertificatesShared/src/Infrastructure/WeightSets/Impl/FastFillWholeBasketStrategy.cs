/*
 * Chooses whole weight baskets whose combined nominal mass comes closest to a target in grams
 * without going over it. A single basket that matches exactly is returned at once; otherwise the
 * candidate combinations are scanned and the heaviest is kept. Errors are logged and never
 * propagate. An empty array with zero load means nothing was chosen.
 */
using System;
using System.Linq;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Extensions;

namespace PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl
{
    public class FastFillWholeBasketStrategy : IFillWholeBasketStrategy
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public (WeightSetDto[] wsCombination, decimal totalLoad) FillWholeBaskets(WeightSetDto[] weightBaskets, decimal valueInGrams)
        {
            decimal bestCombinationLoad = default;
            IWeightSetCombination bestCombination = null;
            try
            {
                // A zero target skips the search and yields the empty result.
                if (valueInGrams != decimal.Zero)
                {
                    // A single exact match is checked first; the combination search below also
                    // weighs single baskets that fall short of the target.
                    var singleWsFound = weightBaskets.FirstOrDefault(x => x.TotalNominalInGrams == valueInGrams);
                    if (singleWsFound != default)
                    {
                        return (new[]{singleWsFound}, singleWsFound.TotalNominalInGrams);
                    }

                    foreach (var combination in weightBaskets.WeightSetCombinationsNotHeavierThan(valueInGrams, 1, int.MaxValue))
                    {
                        // Only a strictly heavier load replaces the best, so the first of several
                        // equal loads is kept and a zero load is never chosen. For example, with a
                        // target of 350 and combinations 100, 200 and 100+200, the result is
                        // 100+200 with load 300.
                        if (combination.TotalNominalInGrams > bestCombinationLoad)
                        {
                            bestCombinationLoad = combination.TotalNominalInGrams;
                            bestCombination = combination;
                            if (bestCombinationLoad == valueInGrams) break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is swallowed, and any best combination found before the failure is
                // still returned.
                Logger.Error($"Error while choosing weight sets for {valueInGrams}", ex);
            }

            if (bestCombination != null)
            {
                return (bestCombination.ToArray(), bestCombinationLoad);
            }

            return (Array.Empty<WeightSetDto>(), decimal.Zero);
        }
    }
}
