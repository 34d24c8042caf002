/*
 * Restarts a DSens calibration by first auditing the readings already taken and then replacing the
 * aggregate with a new one for the same test ID. Handle loads the current aggregate. Tap sends an
 * audit DTO built from its polarizations. Bind then creates a new aggregate and discards the
 * loaded one, and Check persists it with AddOrUpdateAsync. The mapping helpers flatten every
 * polarization's DMM and sensor measurements into reading DTOs, skip measurements without a value,
 * and sort them by polarization value and then by index.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Repositories;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Commands
{
    public class RestartDSensCalibrationCommandHandler : IRequestHandler<RestartDSensCalibrationCommand, Result<Unit, IValidationState>>
    {
        private readonly IDSensCalibrationRepository _dSensCalibrationRepository;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IDSensCalibrationAuditService _auditService;
        private readonly IDSensRoundingService _dSensRoundingService;

        public RestartDSensCalibrationCommandHandler(IDSensCalibrationRepository dSensCalibrationRepository,
            ISpecificationFactory specificationFactory,
            IDSensCalibrationAuditService auditService,
            IDSensRoundingService dSensRoundingService)
        {
            // All collaborators are required and are checked once here.
            _dSensCalibrationRepository = dSensCalibrationRepository.ThrowIfNull(nameof(dSensCalibrationRepository));
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
            _auditService = auditService.ThrowIfNull(nameof(auditService));
            _dSensRoundingService = dSensRoundingService.ThrowIfNull(nameof(dSensRoundingService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RestartDSensCalibrationCommand request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // A failed load stops the chain before any audit is written. Because Tap runs before
            // Bind, the audit is already recorded even if creating or saving the new aggregate
            // fails afterwards.
            return await _dSensCalibrationRepository.GetAsync(request.TestId, cancellationToken)
                .Tap(dSensCalibration => _auditService.UpdateAudit(Map(request.TestId, dSensCalibration, request.Reason), cancellationToken))
                .Bind(dSensCalibration => DSensCalibrationAggregate.Create(new CreateDSensCalibrationCandidate(request.TestId),
                    _specificationFactory, _dSensRoundingService))
                .Check(newDSensCalibration => _dSensCalibrationRepository.AddOrUpdateAsync(newDSensCalibration, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }

        private static AuditDSensTestDto Map(DeviceTestId testId, DSensCalibrationAggregate aggregate, RestartTestReason reason)
        {
            // Union drops readings that the DTO's default equality treats as equal. OrderBy is
            // stable, so a DMM and a sensor reading with the same pair keep DMM first. For
            // example, (0.5, 1) sorts before (0.5, 2), which sorts before (1.0, 0).
            return new AuditDSensTestDto(testId, MapDMMReadings(aggregate.Polarizations, reason)
                .Union(MapSensorReadings(aggregate.Polarizations, reason))
                .OrderBy(reading => (reading.PolarizationValue, reading.Index))
                .ToReadOnlyCollection());
        }

        private static IEnumerable<AuditDSensTestReadingDto> MapDMMReadings(IReadOnlyCollection<DSensPolarization> polarizations,
            RestartTestReason reason)
        {
            // Only measurements whose Value is present are audited, which makes the later
            // Value.Value unwrap in MapReading safe for these inputs.
            return polarizations.SelectMany(polarization => polarization.DMM.Measurements
                .Where(measurement => measurement.Value.HasValue)
                .Select(measurement => MapReading(polarization.PolarizationValue, DSensMeasurementType.DMM, measurement, reason)));
        }

        /// <summary>
        /// Same shape as the DMM mapping, but it reads the Sensor measurements and tags them with
        /// the Sensor type so that the two sources stay distinguishable after the merge.
        /// </summary>
        private static IEnumerable<AuditDSensTestReadingDto> MapSensorReadings(IReadOnlyCollection<DSensPolarization> polarizations,
            RestartTestReason reason)
        {
            return polarizations.SelectMany(polarization => polarization.Sensor.Measurements
                .Where(measurement => measurement.Value.HasValue)
                .Select(measurement => MapReading(polarization.PolarizationValue, DSensMeasurementType.Sensor, measurement, reason)));
        }

        /// <summary>
        /// The DTO records the measurement's RepetitionIndex as its index, its OriginalValue, the
        /// restart reason shared by all readings, and the measurement's own Created time.
        /// </summary>
        private static AuditDSensTestReadingDto MapReading(decimal polarizationValue,
            DSensMeasurementType measurementType, DSensMeasurement measurement, RestartTestReason reason)
        {
            return new AuditDSensTestReadingDto(
                measurement.RepetitionIndex, polarizationValue, measurementType, measurement.Value.Value.OriginalValue, reason,
                measurement.Created);
        }
    }
}
