/*
 * Makes sure a DSens calibration exists for a test ID, and creates one only when none is stored.
 * The repository lookup comes first. BindIf runs the creation branch only when the lookup
 * succeeded and returned null. A new aggregate is built from a candidate together with the
 * specification factory and the rounding service, saved through AddOrUpdateAsync, and then pushed
 * to temporary storage. If a calibration already exists, the handler returns success without any
 * writes, and every outcome is reduced to Unit or the validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands
{
    public sealed class CreateDSensCalibrationContextCommandHandler : IRequestHandler<CreateDSensCalibrationContextCommand, Result<Unit, IValidationState>>
    {
        private readonly ITemporaryStorageUpdateService _temporaryStorage;
        private readonly IDSensCalibrationRepository _repository;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IDSensRoundingService _dSensRoundingService;

        public CreateDSensCalibrationContextCommandHandler(
            IDSensCalibrationRepository repository,
            ITemporaryStorageUpdateService temporaryStorage,
            ISpecificationFactory specificationFactory,
            IDSensRoundingService dSensRoundingService)
        {
            // Each dependency is checked here so that Handle can use all four without null guards.
            _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
            _repository = repository.ThrowIfNull(nameof(repository));
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
            _dSensRoundingService = dSensRoundingService.ThrowIfNull(nameof(dSensRoundingService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CreateDSensCalibrationContextCommand request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // The steps run in order: Check stops the chain when the save fails, so temporary
            // storage is only updated for an aggregate that was persisted. A failed lookup skips
            // creation entirely.
            return await _repository.TryGetAsync(request.TestId, cancellationToken)
                .BindIf(dSensCalibration => dSensCalibration.IsNull(), _ => DSensCalibrationAggregate.Create(new CreateDSensCalibrationCandidate(request.TestId), _specificationFactory, _dSensRoundingService)
                    .Check(buretteDriveCalib => _repository.AddOrUpdateAsync(buretteDriveCalib, cancellationToken))
                    .Tap(buretteDriveCalib => _temporaryStorage.UpdateStorage(buretteDriveCalib, cancellationToken)))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
