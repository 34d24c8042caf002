/*
 * Merges one DSens test result into every registered audit log store, reading each store, updating
 * it and writing it back, with all stores processed concurrently through Task.WhenAll. A stored
 * test is found by device id, run options and stage. If it exists, each incoming reading either
 * updates the reading with the same index, measurement type and polarization value or is appended;
 * otherwise a new test holding all readings is added. Overwritten readings keep their old value,
 * reason and time in a tracking history.
 */
using System.Threading;

using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit.DSens;

using System.Linq;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Services
{
    public class DSensCalibrationAuditService : IDSensCalibrationAuditService
    {
        private readonly IStorageRegistry _storageRegistry;

        public DSensCalibrationAuditService(IStorageRegistry storageRegistry)
        {
            _storageRegistry = storageRegistry.
                ThrowIfNull(nameof(storageRegistry));
        }

        public async Task UpdateAudit(AuditDSensTestDto dto, CancellationToken cancellationToken)
        {
            dto.ThrowIfNull(nameof(dto));
            // The returned task finishes only when every store's task has finished; no lock orders
            // these updates.
            await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AuditLog>()
                .Select(async resolver =>
                {   
                    var auditLog = await resolver.Get(cancellationToken).
                        ConfigureAwait(false);

                    UpdateAuditLog(auditLog, dto);
                    await resolver.Set(auditLog, cancellationToken).
                        ConfigureAwait(false);
            })
            ).
                ConfigureAwait(false);
        }

        private static void UpdateAuditLog(AuditLog auditLog, AuditDSensTestDto dto)
        {
            var foundTest = GetExistingTest(auditLog, dto);
            if (foundTest != null)
            {
                // Stored readings that are absent from the dto are left untouched.
                dto.Readings.ForEach(readingDto =>
                {
                    var reading = GetExistingReading(foundTest, readingDto);
                    if (reading != null)
                    {
                        UpdateReading(reading, readingDto);
                        return;
                    }

                    foundTest.Readings.Add(CreateNewReading(readingDto));
                });

                return;
            }

            AppendNewTest(auditLog, dto);
        }

        /// <summary>
        /// The test key mirrors CreateSetup, so a test added by AppendNewTest is found on the next
        /// call with the same test id.
        /// </summary>
        private static AuditDSensTest GetExistingTest(AuditLog auditLog, AuditDSensTestDto dto) => auditLog.TestExecution.DSensTests.
            FirstOrDefault(test =>
                test.Setup.DeviceId == dto.TestId.ComponentId.Value &&
                test.Setup.RunOptions == dto.TestId.RunOptions.ToDataModel() &&
                test.Setup.TestStage == dto.TestId.Stage.ToDataModel());

        /// <summary>
        /// The measurement type is compared after mapping to the data model, which throws
        /// NotSupportedException for an undefined value. Polarization values must be exactly equal,
        /// so readings at different polarizations are kept apart.
        /// </summary>
        private static AuditDSensReading GetExistingReading(AuditDSensTest test, AuditDSensTestReadingDto dto) =>
            test.Readings.FirstOrDefault(reading =>
            reading.Index == dto.Index && 
            reading.MeasurementType == dto.MeasurementType.ToDataModel() &&
            reading.PolarizationValue == dto.PolarizationValue);

        private static AuditTestSetup CreateSetup(NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects.DeviceTestId testId) => new()
        {
            DeviceId = testId.ComponentId.Value,
            TestStage = testId.Stage.ToDataModel(),
            RunOptions = testId.RunOptions.ToDataModel()
        };

        private static void AppendNewTest(AuditLog auditLog, AuditDSensTestDto dto)
        {
            var newTest = new AuditDSensTest
            {
                Setup = CreateSetup(dto.TestId)
            };

            // A new test takes the readings as given, without merging duplicate keys.
            dto.Readings.ForEach(readingDto => 
                newTest.Readings.Add(CreateNewReading(readingDto)));

            auditLog.TestExecution.DSensTests.Add(newTest);
        }

        /// <summary>
        /// Reason stores the text of RestartReason, and the same text is copied into history when
        /// the reading is later overwritten.
        /// </summary>
        private static AuditDSensReading CreateNewReading(AuditDSensTestReadingDto dto) => new()
        {
            Index = dto.Index,
            PolarizationValue = dto.PolarizationValue,
            MeasurementType = dto.MeasurementType.ToDataModel(),
            Reason = dto.RestartReason.ToString(),
            Value = dto.Value,
            Created = dto.Created
        };

        private static void UpdateReading(AuditDSensReading reading, AuditDSensTestReadingDto dto)
        {
            // The old state is saved before overwriting; for example, index 1, Polarized, value
            // 0.8 replaced by 0.9 leaves one tracking entry holding 0.8.
            reading.Tracking.Add(new AuditHistoricalDSensReading
            {
                Value = reading.Value,
                Reason = reading.Reason,
                Created = reading.Created
            });

            reading.Value = dto.Value;
            reading.Created = dto.Created;
            reading.Reason = dto.RestartReason.ToString();
        }

    }
}
