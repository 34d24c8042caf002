/*
 * Provides the repository for the equipment aggregate, with the persistence inherited from
 * AggregateRepository. It also answers the test-equipment query straight from temporary storage.
 * The constructor passes the same temporary storage to the base class and keeps its own reference
 * for GetTestEquipment.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Repositories
{
    using PRIRONOR.Certificates.Shared.Repositories;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
    using PRIRONOR.Certificates.TCC.Domain.Equipment;
    using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;
    using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
    using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    /// <summary>
    ///     Repository of EquipmentAggregate
    /// </summary>
    public sealed class EquipmentRepository : AggregateRepository<EquipmentAggregate>, IEquipmentRepository, IEquipmentQueryRepository
    {
        /// <summary>
        /// This is kept separately from the base class so that the query can ask the storage for a
        /// read model type other than the aggregate.
        /// </summary>
        private readonly ITemporaryStorageRetrieveService<EquipmentAggregate> _temporaryStorage;

        /// <summary>
        ///     Initializes a new instance of the <see cref="EquipmentRepository"/> class.
        /// </summary>
        /// <param name="repository">The entity repository.</param>
        /// <param name="temporaryStorage">The temporary storage.</param>
        /// <exception cref="System.ArgumentNullException">
        /// </exception>
        public EquipmentRepository(IEntityRepository<EquipmentAggregate> repository, ITemporaryStorageRetrieveService<EquipmentAggregate> temporaryStorage)
            : base(repository, temporaryStorage)
        {
            // The base constructor runs first, so this check guards only this class's own
            // reference.
            _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
        }

        /// <summary>
        /// Asks temporary storage for a TestEquipmentReadModel instead of the aggregate. The Result
        /// carries either the read model or a validation state, and a failure is passed on
        /// unchanged to the caller.
        /// </summary>
        public async Task<Result<TestEquipmentReadModel, IValidationState>> GetTestEquipment(CancellationToken cancellationToken)
        {
            return await _temporaryStorage.GetFromStorage<TestEquipmentReadModel>(cancellationToken).ConfigureAwait(false);
        }
    }
}
