/*
 * Merges one coulometer board test result into every registered audit log store. Each store is
 * read, updated and written back, and Task.WhenAll handles the stores concurrently. A stored test
 * is matched by device id, run options and stage. When one is found, incoming readings update
 * matching readings or are appended; when none matches, a new test carrying all readings is added.
 * Updated readings keep their previous value, reason and time in a tracking history.
 */
using System.Threading;

using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Services;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit.CoulometerBoard;

using System.Linq;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Services
{
    public class CoulometerBoardCalibrationAuditService : ICoulometerBoardCalibrationAuditService
    {
        private readonly IStorageRegistry _storageRegistry;

        public CoulometerBoardCalibrationAuditService(IStorageRegistry storageRegistry)
        {
            _storageRegistry = storageRegistry.
                ThrowIfNull(nameof(storageRegistry));
        }

        public async Task UpdateAudit(AuditCoulometerBoardTestDto dto, CancellationToken cancellationToken)
        {
            dto.ThrowIfNull(nameof(dto));
            // No lock is taken here; each store's get, update and set runs as its own task, and
            // the call completes once all stores are written.
            await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AuditLog>()
                .Select(async resolver =>
                {
                    var auditLog = await resolver.Get(cancellationToken).
                        ConfigureAwait(false);

                    UpdateAuditLog(auditLog, dto);
                    await resolver.Set(auditLog, cancellationToken).
                        ConfigureAwait(false);
                })
                )
                .ConfigureAwait(false);
        }
        private static void UpdateAuditLog(AuditLog auditLog, AuditCoulometerBoardTestDto dto)
        {
            var foundTest = GetExistingTest(auditLog, dto);
            if (foundTest != null)
            {
                // Existing readings are never removed; each incoming reading either overwrites its
                // match or is appended. If the dto holds two readings with the same key, the first
                // is appended, and the second then finds it and updates it.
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

        private static AuditCoulometerBoardTest GetExistingTest(AuditLog auditLog, AuditCoulometerBoardTestDto dto) => auditLog.TestExecution.CoulometerBoardTests.
            FirstOrDefault(test => 
                test.Setup.DeviceId == dto.TestId.ComponentId.Value &&
                test.Setup.RunOptions == dto.TestId.RunOptions.ToDataModel() &&
                test.Setup.TestStage == dto.TestId.Stage.ToDataModel());

        /// <summary>
        /// A reading's key is its index plus the integer form of the set current, the same cast
        /// CreateNewReading stores, so a reading written earlier is found again.
        /// </summary>
        private static AuditCoulometerBoardReading GetExistingReading(AuditCoulometerBoardTest test, AuditCoulometerBoardReadingDto dto) =>
            test.Readings.FirstOrDefault(reading =>
                reading.Index == dto.Index &&
                reading.ElectricCurrent == (int)dto.ElectricCurrentSet);

        private static AuditTestSetup CreateSetup(NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects.DeviceTestId testId) => new()
        {
            DeviceId = testId.ComponentId.Value,
            TestStage = testId.Stage.ToDataModel(),
            RunOptions = testId.RunOptions.ToDataModel()
        };
        private static void AppendNewTest(AuditLog auditLog, AuditCoulometerBoardTestDto dto)
        {
            var newTest = new AuditCoulometerBoardTest
            {
                Setup = CreateSetup(dto.TestId)
            };

            // Here readings are added without matching, so duplicate keys in the dto become
            // separate readings.
            dto.Readings.ForEach(readingDto =>
                newTest.Readings.Add(CreateNewReading(readingDto)));

            auditLog.TestExecution.CoulometerBoardTests.Add(newTest);
        }

        private static AuditCoulometerBoardReading CreateNewReading(AuditCoulometerBoardReadingDto dto) => new()
        {
            Index = dto.Index,
            ElectricCurrent = (int)dto.ElectricCurrentSet,
            Reason = dto.RestartReason.ToString(),
            Value = dto.Value,
            Created = dto.Created
        };

        private static void UpdateReading(AuditCoulometerBoardReading reading, AuditCoulometerBoardReadingDto dto)
        {
            // History is appended before the reading is overwritten: a stored reading with Value
            // 5.1 updated by one with 5.3 gains a tracking entry holding 5.1 with its old reason
            // and time, then shows 5.3.
            reading.Tracking.Add(new AuditHistoricalCoulometerBoardReading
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
