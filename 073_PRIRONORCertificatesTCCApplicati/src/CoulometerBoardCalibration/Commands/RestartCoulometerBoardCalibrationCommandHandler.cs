/*
 * Restarts a coulometer board calibration test by recording its existing readings in an audit and
 * then deleting the stored test. Handle loads the calibration by test id and gives the flattened
 * readings, with the restart reason, to the audit service. Only then does it ask the repository to
 * remove the test, so the audit is written before the data it copies is gone. A failed load skips
 * both steps and is returned as it is.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands
{
    public sealed class RestartCoulometerBoardCalibrationCommandHandler : IRequestHandler<RestartCoulometerBoardCalibrationCommand, Result<MediatR.Unit, IValidationState>>
    {
        #region Private Fields

        /// <summary>
        /// This field and _repository are both set from the same constructor argument, so the load
        /// and the removal go through one repository instance.
        /// </summary>
        private ICoulometerBoardCalibrationRepository _calibrationRepository;

        private readonly ICoulometerBoardCalibrationRepository _repository;
        private readonly ICoulometerBoardCalibrationAuditService _auditService;

        #endregion Private Fields

        #region Constructors

        public RestartCoulometerBoardCalibrationCommandHandler(ICoulometerBoardCalibrationRepository repository, ICoulometerBoardCalibrationAuditService auditService)
        {
            _calibrationRepository = repository;
            _repository = repository.ThrowIfNull(nameof(repository));
            _auditService = auditService.ThrowIfNull(nameof(auditService));
        }

        #endregion Constructors

        #region Public Methods

        public async Task<Result<MediatR.Unit, IValidationState>> Handle(RestartCoulometerBoardCalibrationCommand request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));
            // Tap runs the audit update only when the load succeeded. Check then runs Remove: if
            // Remove fails, its failure replaces the success, and otherwise the loaded calibration
            // passes on until AsUnit drops it.
            return await _repository.GetAsync(request.TestId, cancellationToken)
                .Tap(calibration => _auditService.UpdateAudit(MapReadings(request.TestId, calibration, request.Reason), cancellationToken))
                .Check(newCalibration => _calibrationRepository.Remove(request.TestId, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Flattens every measurement group of the aggregate into one list of audit readings for
        /// the given test, each tagged with the same restart reason.
        /// </summary>
        private static AuditCoulometerBoardTestDto MapReadings(DeviceTestId testId, CoulometerBoardCalibrationAggregate aggregate, RestartTestReason reason)
        {
            // Values that are empty are left out, so the audit holds only readings that were
            // actually taken, and each kept reading carries its group's ElectricCurrent. For
            // example, a group with three values, one of them empty, plus a group with two filled
            // values yields four audit readings.
            var test = aggregate.Measurements
                .SelectMany(i => i.Values.Where(measurement => measurement.Value.HasValue && measurement.Value.Value != null)
                        .Select(measurement => new AuditCoulometerBoardReadingDto(measurement.Index, measurement.Value.Value.OriginalValue, i.ElectricCurrent,
                            measurement.Created, reason)))
                .ToReadOnlyCollection();

            // If no readings were taken, the DTO still carries the test id, with an empty
            // collection.
            return new AuditCoulometerBoardTestDto(testId, test);
        }

        #endregion Public Methods
    }
}
