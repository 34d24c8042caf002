/*
 * Restarts a burette drive calibration test by loading the stored calibration for the command's
 * test id, sending its measurements to the audit service tagged with the restart reason, then
 * creating a fresh aggregate for the same test id and saving it through the repository. The steps
 * form a CSharpFunctionalExtensions result chain, so a failed load or a failed Create skips the
 * later steps and its validation state becomes the handler's result. A successful chain is reduced
 * to Unit, so callers get no calibration data back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Commands
{
    public sealed class RestartBuretteDriveCalibrationHandler
        : IRequestHandler<RestartBuretteDriveCalibrationCommand, Result<Unit, IValidationState>>
    {
        private readonly IBuretteDriveCalibrationRepository _buretteDriveCalibrationRepository;
        private readonly IBuretteDriveCalibrationAuditService _auditService;
        private readonly IBuretteDriveRoundingService _roundingService;

        public RestartBuretteDriveCalibrationHandler(IBuretteDriveCalibrationRepository buretteDriveCalibrationRepository, IBuretteDriveCalibrationAuditService auditService, IBuretteDriveRoundingService roundingService)
        {
            _buretteDriveCalibrationRepository = buretteDriveCalibrationRepository.ThrowIfNull(nameof(buretteDriveCalibrationRepository));
            _auditService = auditService.ThrowIfNull(nameof(auditService));
            _roundingService = roundingService.ThrowIfNull(nameof(roundingService));
        }

        /// <summary>
        /// The audit step runs before the new aggregate is built and saved, so the old readings are
        /// recorded while the stored calibration still holds them. Tap passes the loaded aggregate
        /// on unchanged, and Bind then ignores it, because the new aggregate needs only the test id
        /// and the rounding service. Check hands the new aggregate on only if the save succeeds.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(RestartBuretteDriveCalibrationCommand request, CancellationToken cancellationToken) =>
            await _buretteDriveCalibrationRepository
                .GetAsync(request.TestId, cancellationToken)
                .Tap((buretteDriveCalibration) => _auditService.UpdateAudit(new AuditBuretteDriveTestDto(request.TestId, MapReadings(buretteDriveCalibration, request.Reason)), cancellationToken))
                .Bind((_) => BuretteDriveCalibrationAggregate.Create(new CreateBuretteDriveCalibrationCandidate(request.TestId), _roundingService))
                .Check((newBuretteDriveCalibration) => _buretteDriveCalibrationRepository.AddOrUpdateAsync(newBuretteDriveCalibration, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);

        /// <summary>
        /// Every measurement becomes one audit reading with its index, inner value and creation
        /// time, plus the same restart reason. For example, three stored measurements give three
        /// readings that all share that reason.
        /// </summary>
        private static IReadOnlyCollection<AuditBuretteDriveReadingDto> MapReadings(BuretteDriveCalibrationAggregate aggregate, RestartTestReason reason) =>
            aggregate.Measurements.Items.Where((_) => true).Select((i) => new AuditBuretteDriveReadingDto(i.Index, i.Value.Value, i.Created, reason)).ToReadOnlyCollection();
    }
}
