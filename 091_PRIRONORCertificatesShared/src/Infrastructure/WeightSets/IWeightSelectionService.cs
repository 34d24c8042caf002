/*
 * Chooses weights from weight sets for a load given in grams, with a flag for using weights that
 * carry a CMV. It returns the chosen ids together with a bool.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using WeightId = PRIRONOR.Certificates.Shared.Types.WeightId;

namespace PRIRONOR.Certificates.Shared.Infrastructure.WeightSets
{
    public interface IWeightSelectionService
    {
        /// <summary>Selects weights.</summary>
        (IEnumerable<WeightId>, bool) SelectWeights(IEnumerable<WeightSetDto> weightSets, decimal loadInGrams, bool useWeightsWithCmv);
    }
}
