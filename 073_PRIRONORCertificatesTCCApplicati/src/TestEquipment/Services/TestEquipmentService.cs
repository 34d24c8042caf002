/*
 * Builds and refreshes the stored test equipment aggregate. Creation merges the equipment
 * availability with the equipment set saved in spec data and resolves each saved entry against the
 * equipment the provider currently lists. It then creates the aggregate through the holder
 * factory, stores it and pushes it to temporary storage. The availability update reloads the
 * stored aggregate, reapplies fresh availability to it, saves it and pushes it to temporary
 * storage again. Each chain stops at the first failed result, so temporary storage is updated only
 * after the repository write succeeded.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain.Equipment;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Factories;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Services
{
    public sealed class TestEquipmentService : ITestEquipmentService, IService
    {
        private readonly IEquipmentAvaibilityService _equipmentAvaibilityService;

        private readonly ITemporaryStorageUpdateService _temporaryStorageService;

        private readonly IEquipmentRepository _equipmentRepository;

        private readonly IEquipmentHolderFactory _holderFactory;

        private readonly ISpecDataService _specDataService;

        private readonly IEquipmentProvider<EquipmentDto> _equipmentProvider;

        public TestEquipmentService(
            IEquipmentAvaibilityService equipmentAvaibilityService,
            IEquipmentRepository equipmentRepository,
            IEquipmentHolderFactory holderFactory,
            ITemporaryStorageUpdateService temporaryStorageService,
            ISpecDataService specDataService,
            IEquipmentProvider<EquipmentDto> equipmentProvider)            
        {
            _equipmentAvaibilityService = equipmentAvaibilityService.ThrowIfNull(nameof(equipmentAvaibilityService));
            _equipmentRepository = equipmentRepository.ThrowIfNull(nameof(equipmentRepository));
            _holderFactory = holderFactory.ThrowIfNull(nameof(holderFactory));
            _temporaryStorageService = temporaryStorageService.ThrowIfNull(nameof(temporaryStorageService));
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
            _equipmentProvider = equipmentProvider.ThrowIfNull(nameof(equipmentProvider));
        }

        public async Task<Result<Unit, IValidationState>> CreateTestEquipment(CancellationToken cancellationToken)
        {
            // Availability and spec data are both fetched before combining, so a failure in either
            // is reported together with the other through Flatten rather than stopping at the
            // first.
            Result<EquipmentAvaibilityCandidate, IValidationState> equipmentAvaibilityResult = await _equipmentAvaibilityService
                .GetEquipmentAvaibility(cancellationToken)
                .ConfigureAwait(false);

            Result<EquipmentSetReadModel, IValidationState> specDataEquipmentResult = await GetEquipmentFromSpecData(cancellationToken)
                .ConfigureAwait(false);                

            return await equipmentAvaibilityResult
                .Combine(specDataEquipmentResult, ValidationStateBuilder.Flatten)            
                .Bind(async (data) => await BuildCandidate(data.Item1, data.Item2, cancellationToken))
                .Bind(candidate => EquipmentAggregate.Create(candidate, _holderFactory))
                .Check(async (eqAgg) => await _equipmentRepository.AddAsync(eqAgg, cancellationToken))
                .Tap(async (eqAgg) => 
                {
                    await _temporaryStorageService.UpdateStorage(eqAgg, cancellationToken);
                })
                .AsUnit()
                .ConfigureAwait(false);
        }

        public async Task<Result<Unit, IValidationState>> UpdateTestEquipmentAvaibility(CancellationToken cancellationToken)
        {
            return await _equipmentRepository
                .GetAsync(cancellationToken)
                .Check((eqAgg) => _equipmentAvaibilityService
                    .GetEquipmentAvaibility(cancellationToken)
                    .Check(eqAgg.SetEquipmentAvailability))
                .Check(eqAgg => _equipmentRepository.AddOrUpdateAsync(eqAgg, cancellationToken))
                .Tap(async (eqAgg) =>
                {
                    await _temporaryStorageService.UpdateStorage(eqAgg, cancellationToken);
                })
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Looks up the provider entry that matches a saved spec-data entry. It returns null when
        /// the saved entry has no value. Otherwise it returns the first item of type T whose
        /// EquipmentNumber equals the saved number, or null if none matches. For example, with a
        /// micrometer and a resistor box in the list and T set to MicrometerEquipmentDto, OfType
        /// drops the resistor box before numbers are compared, even if its number were equal.
        /// </summary>
        internal static T FirstOrDefaultEquipment<T>(
            IReadOnlyCollection<EquipmentDto> availableEquipment,
            Maybe<EquipmentReadModel> readModel)
            where T: EquipmentDto
        {
            if (readModel.HasNoValue)
            {
                return null;
            }

            return availableEquipment
                .OfType<T>()
                .FirstOrDefault(e => e.EquipmentNumber == readModel.Value.EquipmentNumber);
        }

        private async Task<Result<EquipmentSetReadModel, IValidationState>> GetEquipmentFromSpecData(CancellationToken cancellationToken)
        {
            return await _specDataService
                .Read<EquipmentSetReadModel>(cancellationToken)
                .ConfigureAwait(false);
        }

        private async Task<Result<CreateEquipmentCandidate, IValidationState>> BuildCandidate(            
            EquipmentAvaibilityCandidate equipmentAvaibility,
            EquipmentSetReadModel specDataEquipment,
            CancellationToken cancellationToken)
        {
            // The provider list is fetched on each call and converted once, so all four lookups
            // below work on the same collection.
            IReadOnlyCollection<EquipmentDto> availableEquipment = (await _equipmentProvider
                .GetEquipment(cancellationToken)
                .ConfigureAwait(false))
                .ToReadOnlyCollection();
            // When no spec data set exists, the null-conditional access yields null and the
            // fallback default Maybe has no value, so FirstOrDefaultEquipment returns null for
            // that slot.
            var microMeterEquipment = FirstOrDefaultEquipment<MicrometerEquipmentDto>(availableEquipment, specDataEquipment?.Micrometer ?? default(Maybe<EquipmentReadModel>));
            var digitalMultimeterEquipment = FirstOrDefaultEquipment<DigitalMultimeterEquipmentDto>(availableEquipment, specDataEquipment?.DigitalMultimeter ?? default(Maybe<EquipmentReadModel>));
            var resistorBoxEquipment = FirstOrDefaultEquipment<ResistorBoxEquipmentDto>(availableEquipment, specDataEquipment?.ResistorBox ?? default(Maybe<EquipmentReadModel>));
            var generatorInterfaceTesterEquipment = FirstOrDefaultEquipment<GeneratorInterfaceTesterEquipmentDto>(availableEquipment, specDataEquipment?.GeneratorInterfaceTester ?? default(Maybe<EquipmentReadModel>));
            // A slot whose equipment was not found stays null through ?.ToCandidate(), so this
            // method never returns a failure itself and missing entries reach the candidate as
            // null.
            return new CreateEquipmentCandidate(
                equipmentAvaibility,
                new DefaultEquipmentCandidate(
                    microMeterEquipment?.ToCandidate(),
                    digitalMultimeterEquipment?.ToCandidate(),
                    resistorBoxEquipment?.ToCandidate(),
                    generatorInterfaceTesterEquipment?.ToCandidate()));
        }
    }
}
