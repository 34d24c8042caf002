/*
 * Records whether the equipment should be stored for the next certificate. It loads the equipment
 * aggregate, sets the flag, saves the aggregate through the repository and then updates the
 * temporary storage.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Commands
{
    public sealed class SetStoreForNextCertificateCommandHandler :
        IRequestHandler<SetStoreForNextCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;

        public SetStoreForNextCertificateCommandHandler(IEquipmentRepository equipmentRepository,
            ITemporaryStorageUpdateService temporaryStorage)
        {
            _equipmentRepository = equipmentRepository.ThrowIfNull(nameof(equipmentRepository));
            _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetStoreForNextCertificateCommand request, CancellationToken cancellationToken)
        {
            // The returned value is discarded; this call only throws when the request is null.
            request.ThrowIfNull(nameof(request));
            // The steps run in order, and a failure in any Check stops the later ones. If setting
            // the flag or saving fails, temporary storage is left unchanged and that failure is
            // returned.
            var aggregateResult = await _equipmentRepository.GetAsync(cancellationToken)
                .Check(eq => eq.SetStoreForNextCertificate(request.StoreForNextCertificate))
                .Check(eq => _equipmentRepository.AddOrUpdateAsync(eq, cancellationToken))
                .Tap(eq => _temporaryStorage.UpdateStorage(eq, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);

            return aggregateResult;
        }
    }
}
