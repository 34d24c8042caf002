/*
 * Read-only collection of weight set usages, indexed by weight set number to a nullable usage,
 * with Try lookup of one weight.
 */
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData {
	public interface IWeightSetCollection : IReadOnlyCollection<WeightSetUsage> {
		WeightSetUsage? this[string weightSetNumber] { get; }

		bool TryFindWeight(WeightId weightId, out WeightSetItem item);
	}
}
