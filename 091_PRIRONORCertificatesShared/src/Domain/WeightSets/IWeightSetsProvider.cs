/*
 * Read access to the weight sets in use and the UseCmv flag. It can look up a weight set by
 * number, or weights by id or by search parameters.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{    
    public interface IWeightSetsProvider
    {
        bool UseCmv { get; }

        IEnumerable<WeightSetUsageObject> WeightSets { get; }

        bool TryFindWeightSet(Types.WeightSetNumber weightSetNumber, out WeightSetUsageObject weightSetUsage);
        bool TryFindWeightSet(string weightSetNumber, out WeightSetUsageObject weightSetUsage);
        bool TryFindWeight(Types.WeightId weightId, out WeightSetItemObject weight);
        /// <summary>
        /// Returns the weight or a validation state, instead of the bool and out parameter of
        /// TryFindWeight.
        /// </summary>
        CSharpFunctionalExtensions.Result<WeightSetItemObject, DDD.Core.Domain.Validation.IValidationState> FindWeight(Types.WeightId weightId);
        CSharpFunctionalExtensions.Result<IEnumerable<WeightSetItemObject>, DDD.Core.Domain.Validation.IValidationState> TryFindWeights(WeightSearchParams searchParams);
    }
}
