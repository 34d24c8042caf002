/*
 * Gives the burette drive calibration domain a repository of its aggregates keyed by DeviceTestId.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Repositories
{
    using global::System.Collections.ObjectModel;
    using global::System.Diagnostics.CodeAnalysis;
    using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
    using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
    using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates;
    using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories;
    using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    public class BuretteDriveCalibrationRepository :
        KeyedAggregateRepository<DeviceTestId,
            BuretteDriveCalibrationAggregate>,
        IBuretteDriveCalibrationRepository
    {
        /// <summary>
        /// All behaviour comes from KeyedAggregateRepository. The constructor only passes on the
        /// aggregate collection repository and the temporary storage retrieve service, which yields
        /// the aggregates as a read-only collection, the type that
        /// BuretteDriveCalibrationReadMapper produces from a stored certificate.
        /// </summary>
        public BuretteDriveCalibrationRepository(
            IAggregateCollectionRepository<DeviceTestId,
                BuretteDriveCalibrationAggregate> repository,
            ITemporaryStorageRetrieveService<ReadOnlyCollection<BuretteDriveCalibrationAggregate>> temporaryStorage)
            : base(repository, temporaryStorage)
        {
        }
    }
}
