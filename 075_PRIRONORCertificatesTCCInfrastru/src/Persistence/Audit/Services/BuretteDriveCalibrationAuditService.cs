/*
 * Merges one burette drive test result into every registered audit log. It reads each log through
 * its resolver, changes it in memory and writes the whole log back, with all resolvers handled
 * concurrently. A stored test matches when its device id, run options and stage all equal the
 * DTO's. In a matching test, readings are merged by index. Without a match, a new test holding all
 * the DTO's readings is appended. Overwriting a reading first copies its old value, reason and
 * creation time into its Tracking list, so earlier values are kept.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Services;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit.BuretteDrive;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Services
{
    /// <inheritdoc cref="IBuretteDriveCalibrationAuditService"/>
    public class BuretteDriveCalibrationAuditService : IBuretteDriveCalibrationAuditService
    {
        private readonly IStorageRegistry _storageRegistry;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="storageRegistry">Registry for model storage resolvers.</param>
        public BuretteDriveCalibrationAuditService(IStorageRegistry storageRegistry)
        {
            _storageRegistry = storageRegistry.ThrowIfNull(nameof(storageRegistry));
        }

        /// <inheritdoc />
        public async Task UpdateAudit(AuditBuretteDriveTestDto dto, CancellationToken cancellationToken)
        {
            dto.ThrowIfNull(nameof(dto));

            // Task.WhenAll starts every resolver's read-merge-write before awaiting any of them;
            // with no registered resolvers nothing is written.
            await Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AuditLog>()
                .Select(async resolver =>
                {
                    var auditLog = await resolver.Get(cancellationToken).ConfigureAwait(false);

                    // The log returned by Get is changed in place, and Set then stores the whole
                    // changed log.
                    UpdateAuditLog(auditLog, dto);

                    await resolver.Set(auditLog, cancellationToken).ConfigureAwait(false);
                })).ConfigureAwait(false);
        }

        private static void UpdateAuditLog(AuditLog auditLog, AuditBuretteDriveTestDto dto)
        {
            // The test is looked up first, because readings can only be merged into an existing
            // test; otherwise the DTO becomes a whole new test.
            var foundTest = GetExistingTest(auditLog, dto);
            if (foundTest != null)
            {
                dto.Readings.ForEach(readingDto =>
                {
                    var reading = GetExistingReading(foundTest, readingDto);
                    if (reading != null)
                    {
                        UpdateReading(reading, readingDto);
                    }
                    else
                    {
                        foundTest.Readings.Add(CreateNewReading(readingDto));
                    }
                });
            }
            else
            {
                AppendNewTest(auditLog, dto);
            }
        }

        private static AuditBuretteDriveTest GetExistingTest(AuditLog auditLog, AuditBuretteDriveTestDto dto)
        {
            // FirstOrDefault means only the first stored test with the same device, run options
            // and stage is updated. The DTO's run options and stage are converted to their
            // data-model forms so they can be compared with what is stored.
            return auditLog.TestExecution.BuretteDriveTests.FirstOrDefault(test =>
                test.Setup.DeviceId == dto.TestId.ComponentId.Value &&
                test.Setup.RunOptions == dto.TestId.RunOptions.ToDataModel() &&
                test.Setup.TestStage == dto.TestId.Stage.ToDataModel());
        }

        private static AuditBuretteDriveReading GetExistingReading(AuditBuretteDriveTest test, AuditBuretteDriveReadingDto dto)
        {
            // Readings match on Index alone. For example, stored indices 0 and 1 with DTO indices
            // 1 and 2 update reading 1, keep its old values in history, and append reading 2.
            return test.Readings.FirstOrDefault(reading => reading.Index == dto.Index);
        }

        private static AuditTestSetup CreateSetup(DeviceTestId testId)
        {
            return new AuditTestSetup
            {
                DeviceId = testId.ComponentId.Value,
                TestStage = testId.Stage.ToDataModel(),
                RunOptions = testId.RunOptions.ToDataModel(),
            };
        }

        private static void AppendNewTest(AuditLog auditLog, AuditBuretteDriveTestDto dto)
        {
            var newTest = new AuditBuretteDriveTest
            {
                Setup = CreateSetup(dto.TestId)
            };
            // Readings are added in the DTO's order, and the test is attached to the log only
            // after all its readings are in place.
            dto.Readings.ForEach(readingDto => newTest.Readings.Add(CreateNewReading(readingDto)));
            auditLog.TestExecution.BuretteDriveTests.Add(newTest);
        }

        private static AuditBuretteDriveReading CreateNewReading(AuditBuretteDriveReadingDto dto)
        {
            return new AuditBuretteDriveReading
            {
                Index = dto.Index,
                Reason = dto.RestartReason.ToString(),
                Value = dto.Value,
                Created = dto.Created
            };
        }

        private static void UpdateReading(AuditBuretteDriveReading reading, AuditBuretteDriveReadingDto dto)
        {
            // The old values must be snapshotted before the three assignments below overwrite
            // them; reversing the order would record the new values as history.
            reading.Tracking.Add(new AuditHistoricalBuretteDriveReading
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
