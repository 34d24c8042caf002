/*
 * Gives the calibration details of components, keyed by ComponentId, behind
 * IComponentCalibrationDetailsRepository. The class adds no members of its own, so all of its
 * lookups and storage come from KeyedAggregateRepository.
 */
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Repositories;
using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.ComponentCalibrationDetails.Repositories
{
    public sealed class ComponentCalibrationDetailsRepository :
        KeyedAggregateRepository<ComponentId, ComponentCalibrationDetailsAggregate>,
        IComponentCalibrationDetailsRepository
    {
        /// <summary>
        /// Both dependencies go to the base unchanged: the keyed collection repository and a
        /// temporary-storage service that yields the whole read-only collection of aggregates at
        /// once.
        /// </summary>
        public ComponentCalibrationDetailsRepository(
            IAggregateCollectionRepository<ComponentId, ComponentCalibrationDetailsAggregate> repository,
            ITemporaryStorageRetrieveService<ReadOnlyCollection<ComponentCalibrationDetailsAggregate>>
                temporaryStorage)
            : base(repository, temporaryStorage)
        {
        }
    }
}
