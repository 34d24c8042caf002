/*
 * Editable and lockable weight set source that adds cancellable asynchronous setting of the
 * selected weight sets and of the UseCmv flag.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData {
	public interface IWeightSetsModel : IWeightSetsProvider, IEditable, ILockable {
		Task SetSelectedWeightSets(IEnumerable<WeightSet> weightSets, CancellationToken cancellationToken = default);

		Task SetUseCmvAsync(bool useCmv, CancellationToken cancellationToken = default);
	}
}
