/*
 * A read-only collection of weight set usages that can be indexed by weight set number, given as a
 * string or a WeightSetNumber. It can also be searched for a single weight by id.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
    public interface IWeightSetCollection : IReadOnlyCollection<WeightSetUsageObject>
    {
        WeightSetUsageObject this[string weightSetNumber] { get; }
        WeightSetUsageObject this[WeightSetNumber weightSetNumber] { get; }

        /// <summary>
        /// Returns either a new WeightSetCollectionEntity or a validation state; the used flag goes
        /// along with the given weight sets.
        /// </summary>
        CSharpFunctionalExtensions.Result<WeightSetCollectionEntity, DDD.Core.Domain.Validation.IValidationState> Replace(IEnumerable<WeightSetEntity> weightSets, bool used);

        bool TryFindWeight(WeightId weightId, out WeightSetItemObject item);
    }
}
