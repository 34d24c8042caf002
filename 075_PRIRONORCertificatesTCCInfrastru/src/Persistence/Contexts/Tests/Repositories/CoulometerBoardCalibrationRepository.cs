/*
 * Gives the coulometer board calibration domain a repository of its aggregates keyed by
 * DeviceTestId, built on the shared keyed repository base.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Repositories
{
    using global::System.Collections.ObjectModel;
    using global::System.Diagnostics.CodeAnalysis;
    using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
    using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
    using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
    using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Repositories;
    using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    public class CoulometerBoardCalibrationRepository :
        KeyedAggregateRepository<DeviceTestId,
            CoulometerBoardCalibrationAggregate>,
        ICoulometerBoardCalibrationRepository
    {
        /// <summary>
        /// The constructor adds nothing: it passes the collection repository and the temporary
        /// storage retrieve service, which supplies the aggregates as a read-only collection, to
        /// KeyedAggregateRepository, which holds all behaviour.
        /// </summary>
        public CoulometerBoardCalibrationRepository(
            IAggregateCollectionRepository<DeviceTestId,
                CoulometerBoardCalibrationAggregate> repository,
            ITemporaryStorageRetrieveService<ReadOnlyCollection<CoulometerBoardCalibrationAggregate>> temporaryStorage)
            : base(repository, temporaryStorage)
        {
        }
    }
}
