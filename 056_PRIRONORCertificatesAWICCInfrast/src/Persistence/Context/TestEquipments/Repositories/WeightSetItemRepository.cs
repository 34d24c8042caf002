using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.TestEquipments.Repositories
{
    /// <summary>
    /// The weights of the certificate's weight sets, found by their ids (weight set number and
    /// weight number) among the test equipment's weight sets.
    /// </summary>
    internal sealed class WeightSetItemRepository : IWeightSetItemRepository
    {
        private readonly ITestEquipmentRepository _testEquipmentRepository;
        private readonly ITypeMapper _mapper;

        public WeightSetItemRepository(ITestEquipmentRepository testEquipmentRepository, ITypeMapper mapper)
        {
            _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// One read model per id, in the ids' order; an id that no stored weight set holds gives none.
        /// </summary>
        public async Task<IReadOnlyCollection<WeightSetItemReadModel>> GetWeightSetItemsAsync(IReadOnlyCollection<WeightId> weightIds,
            CancellationToken cancellationToken)
        {
            var equipment = await _testEquipmentRepository.GetWeightSetsEquipmentAsync(cancellationToken).ConfigureAwait(false);
            var sets = equipment.IsSuccess && equipment.Value != null ? equipment.Value.WeightSets : Array.Empty<WeightSet>();

            // The read model names the set the weight was found in.
            return (weightIds ?? Array.Empty<WeightId>())
                .Select(id => (Set: id.WeightSetNumber.Value, Item: sets.Where(set => set.Id == id.WeightSetNumber.Value)
                    .SelectMany(set => set.Items)
                    .FirstOrDefault(item => item.Number == id.WeightNo)))
                .Where(found => found.Item != null)
                .Select(found =>
                {
                    var weight = _mapper.Map<WeightSetItemDataModel, WeightSetItemReadModel>(_mapper.Map<WeightSetItem, WeightSetItemDataModel>(found.Item));
                    weight.WeightSetNumber = found.Set;
                    return weight;
                })
                .ToList()
                .AsReadOnly();
        }
    }
}
