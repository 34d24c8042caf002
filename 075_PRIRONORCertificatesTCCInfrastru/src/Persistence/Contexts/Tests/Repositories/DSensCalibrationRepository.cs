/*
 * Gives the DSens calibration domain a repository of its aggregates keyed by DeviceTestId.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Repositories
{
    using global::System.Collections.ObjectModel;
    using global::System.Diagnostics.CodeAnalysis;
    using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
    using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
    using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;
    using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Repositories;
    using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    public class DSensCalibrationRepository :
        KeyedAggregateRepository<DeviceTestId,
            DSensCalibrationAggregate>, IDSensCalibrationRepository
    {
        /// <summary>
        /// Only forwards both dependencies to KeyedAggregateRepository, which holds all the
        /// repository's behaviour. The temporary storage retrieve service is typed to supply DSens
        /// calibration aggregates as a read-only collection.
        /// </summary>
        public DSensCalibrationRepository(
            IAggregateCollectionRepository<DeviceTestId, DSensCalibrationAggregate> repository,
            ITemporaryStorageRetrieveService<ReadOnlyCollection<DSensCalibrationAggregate>> temporaryStorage)
            : base(repository, temporaryStorage)
        {
        }
    }
}
