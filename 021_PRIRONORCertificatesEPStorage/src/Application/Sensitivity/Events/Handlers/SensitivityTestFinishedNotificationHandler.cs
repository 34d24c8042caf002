/*
 * Records the load and tare of a sensitivity test point in the audit log when a
 * SensitivityTestFinishedEvent arrives. The test's stage selects the as-found or the as-left
 * linearity and sensitivity log, which is created on first use. The private UpdateAudit then finds
 * or adds the point log by point number and fills in a load or tare only if it is still empty. The
 * audit log is read and written back through the same storage resolver.
 */
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Events;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Sensitivity.Events.Handlers
{
    public class SensitivityTestFinishedNotificationHandler : UpdateStorageNotificationHandler<SensitivityTestFinishedEvent>
    {
        private readonly ITypeMapper _mapper;
        private readonly IMachineTimeProvider _machineTimeProvider;

        public SensitivityTestFinishedNotificationHandler(
            IStorageRegistry storageRegistry, ITypeMapper typeMapper, IMachineTimeProvider machineTimeProvider) : base(storageRegistry)
        {
            _mapper = typeMapper ?? throw new System.ArgumentNullException(nameof(typeMapper));
            _machineTimeProvider = machineTimeProvider ?? throw new System.ArgumentNullException(nameof(machineTimeProvider));
        }

        protected override async Task DoUpdateAudit(SensitivityTestFinishedEvent notification, IModelStorageResolver<PRIRONOR.Certificates.EP.Storage.Models.Audit.AuditLog> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new System.ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new System.ArgumentNullException(nameof(storageResolver));
            }

            var auditLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // Only AsFound goes to the as-found log; every other stage value goes to the as-left
            // log.
            if (notification.Test.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
            {
                if (auditLog.LinearityAndSensitivityLogAsFound == null)
                {
                    // A log created here takes this notification's test id. A log that already
                    // exists keeps its own TestId, even when a later notification carries a
                    // different one.
                    auditLog.LinearityAndSensitivityLogAsFound = new PRIRONOR.Certificates.EP.Storage.Models.Audit.LinearityAndSensitivityTestLog 
                    { 
                        TestId = notification.Test.TestId.Id,
                        PointLogs = new Collection<LinearityAndSensitivityPointLog>()
                    };
                }

                // UpdateAudit changes the point collection in place, so its edits are saved by the
                // Set call at the end.
                UpdateAudit(notification, auditLog.LinearityAndSensitivityLogAsFound.PointLogs, cancellationToken);
            }
            else
            {
                if (auditLog.LinearityAndSensitivityLogAsLeft == null)
                {
                    auditLog.LinearityAndSensitivityLogAsLeft = new PRIRONOR.Certificates.EP.Storage.Models.Audit.LinearityAndSensitivityTestLog 
                    { 
                        TestId = notification.Test.TestId.Id,
                        PointLogs = new Collection<LinearityAndSensitivityPointLog>()
                    };
                }

                UpdateAudit(notification, auditLog.LinearityAndSensitivityLogAsLeft.PointLogs, cancellationToken);
            }

            await storageResolver.Set(auditLog, cancellationToken).ConfigureAwait(false);
        }

        private void UpdateAudit(SensitivityTestFinishedEvent notification, Collection<LinearityAndSensitivityPointLog> pointLogs, CancellationToken cancellationToken)
        {
            // On cancellation no point log is touched, but the caller still goes on to Set, so a
            // log header created just before is still written.
            if (cancellationToken.IsCancellationRequested) { return; }

            // Point logs are matched by point number alone, and the first match wins.
            var point = pointLogs
                .FirstOrDefault(x => x.PointNumber == notification.Test.Point.PointId.PointNo);
            if (point == null)
            {
                point = new LinearityAndSensitivityPointLog { PointNumber = notification.Test.Point.PointId.PointNo };
                pointLogs.Add(point);
            }

            // Load and Tare are filled only when empty, so the first recorded values stay. For
            // example, a second notification for point 2 with a different tare leaves the first
            // tare in place.
            if (point.Load == null)
            {
                point.Load = _mapper.Map<Shared.Application.Common.Dto.TestLoadDto, PRIRONOR.Certificates.EP.Storage.Models.Common.TestLoad>(notification.Test.Point.TestLoad);
            }

            if (point.Tare == null)
            {
                point.Tare = notification.Test.Point.Tare.ToDisplay();
            }
        }
    }
}
