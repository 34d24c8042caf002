/*
 * Loads a burette drive calibration by test id, builds a calibration data candidate from the LARS
 * DTO, applies and saves it, and then refreshes temporary storage. The candidate needs micrometer
 * settings from the equipment repository, so a missing micrometer fails the command before
 * anything is written. Each step runs only if the previous one succeeded.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Extensions;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands
{
    public sealed class CalculateBuretteDriveLarsDataHandler : IRequestHandler<CalculateBuretteDriveLarsDataCommand,
        Result<Unit, IValidationState>>
    {
        /// <summary>
        /// The calibration repository is used twice per request: first to load the calibration,
        /// then to save it once the new data is set.
        /// </summary>
        private readonly IBuretteDriveCalibrationRepository _buretteDriveCalibrationRepository;
        private readonly ITemporaryStorageUpdateService _temporaryStorage;
        private readonly IEquipmentRepository _equipmentRepository;

        public CalculateBuretteDriveLarsDataHandler(
            IBuretteDriveCalibrationRepository buretteDriveCalibrationRepository,
            ITemporaryStorageUpdateService temporaryStorage,
            IEquipmentRepository equipmentRepository)
        {
            _buretteDriveCalibrationRepository =
                buretteDriveCalibrationRepository.ThrowIfNull(nameof(buretteDriveCalibrationRepository));
            _temporaryStorage =
                temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
            _equipmentRepository =
                equipmentRepository.ThrowIfNull(nameof(equipmentRepository));
        }

        /// <summary>
        /// Returns a unit success or the first validation failure, and a null request goes to
        /// ThrowIfNull instead of becoming a failure.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CalculateBuretteDriveLarsDataCommand request,
            CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // Check keeps the loaded calibration as the value but fails the chain if building the
            // candidate or SetCalibrationData fails, so the save and the storage update work on
            // that same calibration. The storage update runs only after AddOrUpdateAsync succeeds.
            return await _buretteDriveCalibrationRepository.GetAsync(request.TestId, cancellationToken)

                .Check(buretteDriveCalibration => BuildCandidate(request.LarsDataDto, cancellationToken)

                    .Check(candidate => buretteDriveCalibration
                        .SetCalibrationData(candidate)))

                .Check(buretteDriveCalibration => _buretteDriveCalibrationRepository
                    .AddOrUpdateAsync(buretteDriveCalibration, cancellationToken))

                .Tap(buretteDriveCalibration => _temporaryStorage
                    .UpdateStorage(buretteDriveCalibration, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The candidate is built only once micrometer settings are found, and a failed equipment
        /// lookup is passed back unchanged.
        /// </summary>
        private Task<Result<BuretteDriveCalibrationDataCandidate, IValidationState>> BuildCandidate(
            BuretteDriveLarsDto larsDataDto, CancellationToken cancellationToken)
        {
            larsDataDto.ThrowIfNull(nameof(larsDataDto));

            // Missing Measurements give a null measurements candidate, and missing
            // CalculationSettings give the default stroke length and relative stroke. The two
            // error limits are fixed here and are not read from the DTO.
            return GetMicrometerSettings(cancellationToken)
                .Map(micrometerSettings => new BuretteDriveCalibrationDataCandidate(
                    larsDataDto.Measurements?.ToCandidate(),
                    new BuretteDriveTestSetupCandidate(
                        larsDataDto.CalculationSettings?.StrokeLength ?? default,
                        larsDataDto.CalculationSettings?.RelativeStroke ?? default,
                        MaxRandomError: 0.016M,
                        MaxSystematicError: 0.065M,
                        micrometerSettings)));
        }

        private Task<Result<MicrometerSettingsCandidate, IValidationState>> GetMicrometerSettings(
            CancellationToken cancellationToken)
        {
            // Fails with the Check error when the equipment has no micrometer. Otherwise it binds
            // to GetMicrometer and copies the span of error, repeatability and resolution into a
            // settings candidate.
            return _equipmentRepository.GetAsync(cancellationToken)
                .Check(eq => eq.HasMicrometer())
                .Bind(eq => eq.GetMicrometer())
                .Map(micrometer => new MicrometerSettingsCandidate(micrometer.SpanOfError,
                    micrometer.Repeatability, micrometer.Resolution));
        }
    }
}
