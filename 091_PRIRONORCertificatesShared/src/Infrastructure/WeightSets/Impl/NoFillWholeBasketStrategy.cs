/*
 * Implements the strategy by never filling baskets: every call returns an empty combination with
 * zero load.
 */
using System;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using Castle.Core.Logging;

namespace PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl
{
    public class NoFillWholeBasketStrategy : IFillWholeBasketStrategy
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public (WeightSetDto[] wsCombination, decimal totalLoad) FillWholeBaskets(WeightSetDto[] weightBaskets, decimal valueInGrams)
        {
            return (Array.Empty<WeightSetDto>(), decimal.Zero);
        }
    }
}
