/*
 * Picks weights whose nominal values add up to a requested load in grams and reports whether the
 * load was matched, tracking the unmet amount in a running remainder. The first pass takes whole
 * basket-type sets chosen by the injected strategy. The second takes greedy single weights from
 * the basket-type sets that pass left over, and the third takes the largest weights from primary
 * sets of other types. Each pass returns once the remainder counts as zero, and the ids gathered
 * so far are returned even on failure.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl
{
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Domain.WeightSets.Dto;
    using Types;

    public class WeightSelectionService : IWeightSelectionService
    {
        /// <summary>
        /// Avoirdupois nominals are rounded to this many decimals before being compared with the
        /// remainder.
        /// </summary>
        private const int _avoirdupoisRoundingDecimalPlaces = 6;

        private readonly IFillWholeBasketStrategy _wholeBasketStrategy;

        public WeightSelectionService(IFillWholeBasketStrategy wholeBasketStrategy)
        {
            _wholeBasketStrategy = wholeBasketStrategy ?? throw new ArgumentNullException(nameof(wholeBasketStrategy));
        }

        /// <summary>
        /// 0. p1 weh basket, p2 other weights
        /// 1. basket -> if suitable
        /// ---------------
        /// Algorithm:
        /// for each weight in weight-set:
        ///     if enough left to use weight:
        ///         use it
        ///     else next weight
        /// if some left:
        ///     try to make load from weights from other sets - bigger to least
        /// check if something left unused
        /// </summary>
        public (IEnumerable<WeightId>, bool) SelectWeights(IEnumerable<WeightSetDto> weightSets, decimal loadInGrams, bool useWeightsWithCmv)
        {
            if (weightSets == null)
            {
                throw new ArgumentNullException(nameof(weightSets));
            }

            var allWeights = new List<WeightId>();

            // A zero load needs no weights and counts as met; because it is checked before the
            // sets, it succeeds even with no sets.
            if (loadInGrams == 0M)
            {
                return (allWeights, true);
            }

            var arrayWeightSets = weightSets.ToArray();
            if (arrayWeightSets.Length == 0)
            {
                return (allWeights, false);
            }

            var remainingLoad = loadInGrams;

            // weight sets to handle, sorted
            var weightSetsToHandle = arrayWeightSets
                .Where(x => x.Type == WeightSetType.OIML_WEIGHT_BASKET)
                .OrderByDescending(x => x.IsPrimary)
                .ThenBy(x => x.Order)
                .ToArray();

            // The strategy receives the full load and the ordered basket-type sets; the sets it
            // returns in Item1 are taken whole and their totals subtracted.
            var wholeBaskets = _wholeBasketStrategy.FillWholeBaskets(weightSetsToHandle, loadInGrams);

            foreach (var wb in wholeBaskets.Item1)
            {
                allWeights.AddRange(wb.Items.Select(it => it.WeightId));
                remainingLoad -= wb.TotalNominalInGrams;
            }


            if (remainingLoad.AlmostEqual(0M))
            {
                return (allWeights, true);
            }

            // weight sets which wasn't handled for full weight-sets
            // those are either single weights or practically not full weights set (e.g. for avdp, 5 weights are used from weight-set containing 7)
            var weightSetsNotHandled = weightSetsToHandle.Except(wholeBaskets.Item1).ToArray();

            // single weights approach
            foreach (var weightSetDto in weightSetsNotHandled)
            {
                // The basket item is allowed only when at least half the set's total is still
                // needed. For example, a remainder of 700 g against a 1000 g set admits it, while
                // 400 g does not.
                bool useBasket = remainingLoad >= weightSetDto.TotalNominalInGrams * 0.5M;

                // Allowed basket items come first, then the other items from heaviest to lightest,
                // each taken whenever it still fits.
                var usableWeights = weightSetDto.Items
                    .Where(d => useBasket && d.IsWeightBasket || !d.IsWeightBasket)
                    .OrderBy(d => d.IsWeightBasket ? 0 : 1)
                    .ThenByDescending(x => x.NominalInGrams)
                    .ToArray();

                foreach (var weightDto in usableWeights)
                {
                    if (remainingLoad - weightDto.NominalInGrams >= 0M)
                    {
                        allWeights.Add(weightDto.WeightId);
                        remainingLoad -= weightDto.NominalInGrams;
                        if (remainingLoad.AlmostEqual(0M))
                        {
                            return (allWeights, true);
                        }
                    }
                }
            }

            // last cases when after some weights remaining load is like 10^-13, which in fact should be 0
            var remainingWeights = arrayWeightSets
                .Where(x => x.Type != WeightSetType.OIML_WEIGHT_BASKET)
                .SelectMany(ws => ws.Items.Select(w => new {WeightSet = ws, Weight = w}))
                .Where(x => x.WeightSet.IsPrimary)
                .OrderByDescending(x => x.Weight.NominalInGrams)
                .ThenByDescending(x => x.WeightSet.IsPrimary)
                .ThenBy(x => x.WeightSet.Order ?? int.MaxValue)
                .ThenBy(x => x.Weight.WeightId.WeightNo);

            // Only primary sets of non-basket types take part here, heaviest weights first, with
            // sets lacking an Order placed last among equal weights.
            foreach (var w in remainingWeights)
            {
                // Avoirdupois weights are compared after rounding to six decimals, so a weight
                // over the remainder by no more than the helper's tolerance can still be used.
                if (w.WeightSet.WeightSystem == WeightSystem.Avoirdupois &&
                    !w.Weight.NominalInGrams
                        .RoundToPrecision(_avoirdupoisRoundingDecimalPlaces)
                        .RoundedLessThanOrAlmostEqual(remainingLoad))
                {
                    continue;
                }

                // Metric weights must fit exactly, with no tolerance.
                if (w.WeightSet.WeightSystem == WeightSystem.Metric && remainingLoad < w.Weight.NominalInGrams)
                {
                    continue;
                }

                allWeights.Add(w.Weight.WeightId);
                remainingLoad -= w.Weight.NominalInGrams;
                // The avoirdupois check compares the remainder with zero at the precision of the
                // weight's last significant fractional digit, while the metric check requires
                // exactly zero; either match ends the selection with success.
                var wrongAmountUsed =
                    w.WeightSet.WeightSystem == WeightSystem.Avoirdupois &&
                        remainingLoad.RoundedAlmostEqualWithPrecision(0M, w.Weight.NominalInGrams.GetLastSignificantFractionalDigitPosition()) ||
                    w.WeightSet.WeightSystem == WeightSystem.Metric && remainingLoad == 0M;
                if (wrongAmountUsed)
                {
                    return (allWeights, true);
                }
            }

            // Any non-zero remainder here reports failure, together with the weights collected so
            // far.
            return (allWeights, remainingLoad == 0M);
        }
    }
}
