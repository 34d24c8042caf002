/*
 * Resolves a collection of WeightId values into weight set item read models in one asynchronous
 * call. The result is a read-only collection with no Result wrapper.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts
{
    public interface IWeightSetItemRepository
    {
        Task<IReadOnlyCollection<WeightSetItemReadModel>> GetWeightSetItemsAsync(IReadOnlyCollection<WeightId> weightIds, CancellationToken cancellationToken);
    }
}
