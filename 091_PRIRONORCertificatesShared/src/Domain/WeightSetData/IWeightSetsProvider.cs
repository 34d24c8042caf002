/*
 * Read access to weight set usages and the UseCmv flag. Sets are found by number and weights by
 * identifier, in Try or direct form, and a parameter search can return several weights.
 */
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData {
	public interface IWeightSetsProvider {
		bool UseCmv { get; }

		IEnumerable<WeightSetUsage> WeightSets { get; }

		bool TryFindWeightSet(string weightSetNumber, out WeightSetUsage weightSetUsage);

		bool TryFindWeight(WeightId weightId, out WeightSetItem weight);

		WeightSetItem FindWeight(WeightId weightId);

		IEnumerable<WeightSetItem> TryFindWeights(WeightSearchParams searchParams);
	}
}
