/*
 * Stores a test equipment set into the certificate data file and reads the selected equipment
 * back. Saving loads the certificate data and makes sure an equipment set slot exists. It then
 * resolves each chosen balance or reference burette id against its equipment provider, writes the
 * provider's data into the slot and saves the file. Reading goes the other way: GetAsync yields
 * the set of ids, and each id is looked up again in its provider to build the DTO list.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Repositories
{
    public sealed class TestEquipmentSetRepository :
        BurCalCertDataRepositoryBase<TestEquipmentSet, EquipmentSetDataModel>,
        ITestEquipmentSetRepository,
        IEquipmentQueryRepository
    {
        /// <summary>
        /// Both saving and reading resolve the stored ids through these two providers.
        /// </summary>
        private readonly IEquipmentProvider<BalanceEquipmentDto> _balanceProvider;
        private readonly IEquipmentProvider<ReferenceBuretteEquipmentDto> _referenceBuretteProvider;

        public TestEquipmentSetRepository(
            IEquipmentProvider<BalanceEquipmentDto> balanceProvider,
            IEquipmentProvider<ReferenceBuretteEquipmentDto> referenceBuretteProvider,
            IBurCalCertDataRepositoryFactory<TestEquipmentSet, EquipmentSetDataModel> repositoryFactory)
            : base(repositoryFactory)
        {
            // Null providers are rejected at construction, so later lookups call them without
            // checks.
            _balanceProvider = balanceProvider.ThrowIfNull(nameof(balanceProvider));
            _referenceBuretteProvider = referenceBuretteProvider.ThrowIfNull(nameof(referenceBuretteProvider));
        }

        /// <summary>
        /// The TapIf must run before the updates, since both of them write through
        /// certData.EquipmentSet!. A slot the entity does not have is skipped, not cleared, so a
        /// balance or burette stored earlier stays in the file. The file is updated only if loading
        /// and both updates succeeded. On any failure that validation state is returned and nothing
        /// is written.
        /// </summary>
        public override async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(TestEquipmentSet entity, CancellationToken cancellationToken)
        {
            return await DataRepository
                .TryGetFromFile<CertificateDataModel>(cancellationToken)
                .TapIf(certData => certData.EquipmentSet == null, certData => certData.EquipmentSet = new EquipmentSetDataModel())
                .CheckIf(_ => entity.HasBalance, certData => UpdateBalance(certData, entity.BalanceId.Value, cancellationToken))
                .CheckIf(_ => entity.HasReferenceBurette, certData => UpdateReferenceBurette(certData, entity.ReferenceBuretteId!.Value, entity.ReferenceBuretteId.IsImported, cancellationToken))
                .Tap(certData => DataRepository.UpdateCertificateDataModel(certData, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A failure from GetAsync is passed through. Otherwise the list holds the balance first,
        /// then the reference burette, each only when the set has it.
        /// </summary>
        public async Task<Result<IReadOnlyCollection<EquipmentDto>, IValidationState>> GetSelectedEquipment(CancellationToken cancellationToken)
        {
            return await GetAsync(cancellationToken)
                .Map(eqSet => GetSelectedEquipment(eqSet, cancellationToken))
                .ConfigureAwait(false);
        }

        private async Task<IReadOnlyCollection<EquipmentDto>> GetSelectedEquipment(TestEquipmentSet equipmentSet, CancellationToken cancellationToken)
        {
            var result = new List<EquipmentDto>();

            if (equipmentSet.HasBalance)
            {
                result.Add(await GetEquipment(_balanceProvider, equipmentSet.BalanceId.Value, cancellationToken).ConfigureAwait(false));
            }

            // An imported burette the registry does not hold was not stored (UpdateReferenceBurette), so it is left out.
            if (equipmentSet.HasReferenceBurette && await GetEquipment(_referenceBuretteProvider, equipmentSet.ReferenceBuretteId!.Value, cancellationToken).ConfigureAwait(false) is { } referenceBurette)
            {
                // with makes a copy, so the entry the provider keeps for later callers is not
                // changed. The copy carries the set's own IsImported flag.
                result.Add(referenceBurette with { IsImported = equipmentSet.ReferenceBuretteId.IsImported });
            }

            return result.ToReadOnlyCollection();
        }

        /// <summary>
        /// The provider's list of T's type is fetched (the provider keeps its first answer for every later
        /// asker, the selection screens among them) and searched by id. Returns null when no entry has that id.
        /// </summary>
        private static async Task<T?> GetEquipment<T>(IEquipmentProvider<T> provider, long id, CancellationToken cancellationToken)
            where T : EquipmentDto, new()
        {
            // A default T is built just to read its Type, which selects the provider's list. When
            // several entries share an id, the first match is returned.
            return (await provider.GetEquipment(cancellationToken, new T().Type).ConfigureAwait(false)).FirstOrDefault(eq => eq.Id == id);
        }

        /// <summary>
        /// Looks up the balance by id, maps it to a data model and stores it in the certificate's
        /// equipment set. The file itself is written later, by AddOrUpdateAsync.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> UpdateBalance(CertificateDataModel certData, long balanceId, CancellationToken cancellationToken)
        {
            return ValidationStateBuilder
                .Pure(await GetEquipment(_balanceProvider, balanceId, cancellationToken).ConfigureAwait(false))
                .Map(balData => balData.ToDataModel())
                .Tap(balance => certData.EquipmentSet!.Balance = balance)
                .AsUnit();
        }

        /// <summary>
        /// IsImported is set on the new data model after mapping, overwriting whatever the mapping
        /// gave it. The value comes from the entity's reference burette id, as passed in by
        /// AddOrUpdateAsync.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> UpdateReferenceBurette(CertificateDataModel certData, long referenceBuretteId, bool isImported, CancellationToken cancellationToken)
        {
            // Works the same way as UpdateBalance, writing into the reference burette slot
            // instead. EnsureNotNull turns a null lookup result (an imported burette this registry
            // does not hold) into a failed result, so an unknown id never reaches ToDataModel.
            return ValidationStateBuilder
                .Pure(await GetEquipment(_referenceBuretteProvider, referenceBuretteId, cancellationToken).ConfigureAwait(false))
                .EnsureNotNull(Domain.TestEquipment.TestEquipmentErrors.ReferenceBuretteIsRequired().ToValidationState())
                .Map(refBuretteData => refBuretteData.ToDataModel())
                .Tap(refBurette => refBurette.IsImported = isImported)
                .Tap(refBurette => certData.EquipmentSet!.ReferenceBurette = refBurette)
                .AsUnit();
        }
    }
}
