/*
 * Handles a request to set one piece of test equipment from a DTO. It loads the equipment
 * aggregate, picks a setter by the DTO's runtime type, converts the DTO to a candidate and lets
 * the aggregate validate and apply it. Only when that succeeds is the aggregate passed to the
 * temporary storage service. Failures from the load or the aggregate come back as the validation
 * state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Equipment;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Commands
{
    public class SetEquipmentCommandHandler : IRequestHandler<SetEquipmentCommand, Result<Unit, IValidationState>>
    {
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorageService;

        public SetEquipmentCommandHandler(
            IEquipmentRepository equipmentRepository,
            ITemporaryStorageUpdateService temporaryStorageService)
        {
            _equipmentRepository = equipmentRepository ?? throw new ArgumentNullException(nameof(equipmentRepository));
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetEquipmentCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a failed result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Bind makes the storage update depend on SetEquipment. If the aggregate rejects the
            // candidate, that failure becomes the handler's result and the storage service is not
            // called.
            var aggregateResult = await _equipmentRepository
                .GetAsync(cancellationToken)
                .Bind(aggregate =>
                    SetEquipment(aggregate, request.Equipment)
                        .Tap(() => _temporaryStorageService.UpdateStorage(aggregate, cancellationToken)))
                .AsUnit<Unit>()
                .ConfigureAwait(false);

            return aggregateResult;
        }

        /// <summary>
        /// Dispatches on the DTO's runtime type. A null DTO matches no type pattern and falls to
        /// the default branch, so it throws NotImplementedException, as does any DTO type not
        /// listed.
        /// </summary>
        private static Result<Unit, IValidationState> SetEquipment(EquipmentAggregate aggregate, EquipmentDto equipment)
        {
            switch (equipment)
            {
                case MicrometerEquipmentDto micrometerEquipmentDto:
                    return SetMicrometer(aggregate, micrometerEquipmentDto);
                case DigitalMultimeterEquipmentDto digitalMultimeterEquipmentDto:
                    return SetDigitalMultimeter(aggregate, digitalMultimeterEquipmentDto);
                case ResistorBoxEquipmentDto resistorBoxEquipmentDto:
                    return SetResistorBox(aggregate, resistorBoxEquipmentDto);
                case GeneratorInterfaceTesterEquipmentDto hipotTesterEquipmentDto:
                    return SetGeneratorInterfaceTester(aggregate, hipotTesterEquipmentDto);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The four setters share one shape: wrap the converted candidate in a successful result,
        /// let Check call the aggregate's setter, which may fail with a validation state, then drop
        /// the candidate with AsUnit.
        /// </summary>
        private static Result<Unit, IValidationState> SetMicrometer(EquipmentAggregate aggregate,
            MicrometerEquipmentDto dto)
        {
            return ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(dto.ToCandidate())
                .Check(aggregate.SetMicrometer));
        }

        private static Result<Unit, IValidationState> SetDigitalMultimeter(EquipmentAggregate aggregate,
            DigitalMultimeterEquipmentDto dto)
        {
            return ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(dto.ToCandidate())
                .Check(aggregate.SetDigitalMultimeter));
        }

        private static Result<Unit, IValidationState> SetResistorBox(EquipmentAggregate aggregate,
            ResistorBoxEquipmentDto dto)
        {
            return ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(dto.ToCandidate())
                .Check(aggregate.SetResistorBox));
        }

        private static Result<Unit, IValidationState> SetGeneratorInterfaceTester(EquipmentAggregate aggregate,
            GeneratorInterfaceTesterEquipmentDto dto)
        {
            return ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(dto.ToCandidate())
                 .Check(aggregate.SetGeneratorInterfaceTester));
        }
    }
}
