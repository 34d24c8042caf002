/*
 * Makes sure a burette drive calibration exists for a test id. It looks one up, and only when the
 * lookup yields no calibration does it create a new aggregate with the rounding service, save it
 * and refresh temporary storage. When a calibration already exists, the command succeeds without
 * writing anything.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands
{
    public sealed class CreateBuretteDriveCalibrationContextHandler : IRequestHandler<
        CreateBuretteDriveCalibrationContextCommand, Result<Unit, IValidationState>>
    {
        private readonly ITemporaryStorageUpdateService _temporaryStorage;
        private readonly IBuretteDriveCalibrationRepository _buretteDriveCalibrationRepository;
        /// <summary>
        /// The rounding service is not called here; it is only passed to
        /// BuretteDriveCalibrationAggregate.Create for a new aggregate.
        /// </summary>
        private readonly IBuretteDriveRoundingService _roundingService;

        public CreateBuretteDriveCalibrationContextHandler(
            IBuretteDriveCalibrationRepository buretteDriveCalibrationRepository,
            ITemporaryStorageUpdateService temporaryStorage, 
            IBuretteDriveRoundingService roundingService)
        {
            _temporaryStorage =
                temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
            _buretteDriveCalibrationRepository =
                buretteDriveCalibrationRepository.ThrowIfNull(nameof(buretteDriveCalibrationRepository));
            _roundingService = roundingService.ThrowIfNull(nameof(roundingService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CreateBuretteDriveCalibrationContextCommand request,
            CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));
            // BindIf runs the creation branch only when the lookup succeeded and
            // ValidationStateBuilder.IsNull holds for its value, and a failed lookup is returned
            // as it is. Inside the branch, a failed Create or save stops the chain before
            // UpdateStorage. AsUnit drops the value, so existing and newly created calibrations
            // give the same result.
            return await _buretteDriveCalibrationRepository.TryGetAsync(request.TestId, cancellationToken)
                .BindIf(
                    NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNull,
                    _ => BuretteDriveCalibrationAggregate.Create(
                            new CreateBuretteDriveCalibrationCandidate(request.TestId), _roundingService)
                        .Check(buretteDriveCalib => _buretteDriveCalibrationRepository.AddOrUpdateAsync(
                            buretteDriveCalib, cancellationToken))
                        .Tap(buretteDriveCalib => _temporaryStorage.UpdateStorage(
                            buretteDriveCalib, cancellationToken)))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
