/*
 * Handles a request to remove one piece of test equipment. It loads the equipment aggregate,
 * removes the item matching the requested type, then passes the changed aggregate to the temporary
 * storage service. A failed load skips both the removal and the storage update. Only the temporary
 * storage service receives the change here.
 */
using MediatR;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Equipment;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Commands
{
    public class RemoveEquipmentCommandHandler : IRequestHandler<RemoveEquipmentCommand, Result<Unit, IValidationState>>
    {
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorageService;

        public RemoveEquipmentCommandHandler(
            IEquipmentRepository equipmentRepository,
            ITemporaryStorageUpdateService temporaryStorageService)
        {
            // Null dependencies throw at construction instead of surfacing as failed results
            // later.
            _equipmentRepository = equipmentRepository ?? throw new ArgumentNullException(nameof(equipmentRepository));
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RemoveEquipmentCommand request,
            CancellationToken cancellationToken)
        {
            // A null request is a programming error and throws rather than returning a validation
            // failure.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The load is awaited first, so the rest of the chain starts from a plain result.
            var aggregateResult = await _equipmentRepository
                .GetAsync(cancellationToken)
                .ConfigureAwait(false);

            // Check calls RemoveEquipment only after a successful load, and a failure from it
            // stops the chain before storage is touched. Tap then hands the same aggregate to
            // UpdateStorage.
            var result = aggregateResult
                .Check(aggregate => RemoveEquipment(request, aggregate))
                .Tap(aggregate => _temporaryStorageService.UpdateStorage(aggregate, cancellationToken))
                .AsUnit<EquipmentAggregate>();

            // The chain is only awaited here because Tap's asynchronous storage call makes the
            // result a task.
            return await result.ConfigureAwait(false);
        }

        /// <summary>
        /// Mutates the aggregate in place and always reports success for the four handled types.
        /// </summary>
        private static Result<Unit, IValidationState> RemoveEquipment(
            RemoveEquipmentCommand request,
            EquipmentAggregate aggregate)
        {
            // Each supported equipment type maps to exactly one removal on the aggregate.
            switch (request.EquipmentType)
            {
                case EquipmentType.Micrometer:
                    aggregate.RemoveMicrometer();
                    break;
                case EquipmentType.DigitalMultimeter:
                    aggregate.RemoveDigitalMultimeter();
                    break;
                case EquipmentType.ResistorBox:
                    aggregate.RemoveResistorBox();
                    break;
                case EquipmentType.GeneratorInterfaceTester:
                    aggregate.RemoveGeneratorInterfaceTester();
                    break;
                // Any other equipment type throws, and the exception escapes Handle instead of
                // becoming a validation state.
                default:
                    throw new NotImplementedException();
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
