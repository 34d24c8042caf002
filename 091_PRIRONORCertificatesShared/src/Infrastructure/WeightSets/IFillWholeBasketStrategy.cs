using System;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.Shared.Infrastructure.WeightSets
{
    /// <summary>Fills up selected weight sets (baskets) to obtain a test load.</summary>
    public interface IFillWholeBasketStrategy
    {
        /// <summary>Fills up selected weight sets (baskets) to obtain a test load.
        /// <param name="weightBaskets">Selected baskets (weight sets) to fill</param>
        /// <param name="valueInGrams">Test load value in grams</param>
        /// <returns>Tuple or baskets contained load value and new value of test load (rest)</returns>
        /// </summary>
        (WeightSetDto[] wsCombination, decimal totalLoad) FillWholeBaskets(WeightSetDto[] weightBaskets, decimal valueInGrams);
    }
}
