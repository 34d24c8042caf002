/*
 * Chooses a readability index from nominal and readability pairs for a given load.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared {
	public interface IReadabilitySelector {
		int GetReadabilityIndex(IEnumerable<(decimal nominal, decimal readability)> collection, decimal load);
	}
}
