/*
 * Handles a finished linearity test by updating two stored models: the certificate and its audit
 * log. Each update method reads its model with the resolver's Get, changes it in place and writes
 * it back with Set. The certificate update stamps the as-found or as-left linearity points that
 * have no indication time yet. The audit update finds or creates the matching per-stage test log,
 * and UpdateAudit fills in load and tare for each event point.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using JetBrains.Annotations;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

using CertificateStage = PRIRONOR.Certificates.Shared.Enums.CertificateStage;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers
{
    public class LinearityTestFinishedNotificationHandler : UpdateStorageNotificationHandler<LinearityTestFinishedEvent>
    {
        private readonly ITypeMapper _typeMapper;
        /// <summary>
        /// Read once in the constructor, so every point this instance stamps gets the same time,
        /// however long after construction the event arrives.
        /// </summary>
        private readonly DateTimeOffset _currentDateTime;

        public LinearityTestFinishedNotificationHandler(IStorageRegistry storageRegistry, [NotNull] ITypeMapper typeMapper,
            IMachineTimeProvider machineTimeProvider) : base(storageRegistry)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            if (machineTimeProvider == null) throw new ArgumentNullException(nameof(machineTimeProvider));

            _currentDateTime = machineTimeProvider.GetCurrentDateTime();
        }

        protected override async Task DoUpdateStorage(LinearityTestFinishedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

            var certificateModel = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            LinearityTest test;
            // Any stage other than AsFound is treated as as-left, both here and in the audit
            // update.
            if (notification.Test.TestId.Stage == CertificateStage.AsFound)
            {
                // The null-conditional chain yields null when the tests or the stage block are
                // missing; then nothing is stamped, but the model is still written back.
                test = certificateModel.Tests?.AsFound?.Linearity;
            }
            else
            {
                test = certificateModel.Tests?.AsLeft?.Linearity;
            }

            if (test != null)
            {
                // Only points whose timestamp is still DateTimeOffset.MinValue are changed. For
                // example, points stamped MinValue and 10:00 become _currentDateTime and 10:00.
                // The points are changed in place, so the Set call below stores the new
                // timestamps.
                test.Points.Where(point => point.Reading.Indication.TimeStamp.Equals(DateTimeOffset.MinValue))
                    .ToList().ForEach(point =>
                    {
                        point.Reading.Indication.TimeStamp = _currentDateTime;
                    });
            }

            await storageResolver.Set(certificateModel, cancellationToken).ConfigureAwait(false);
        }

        protected override async Task DoUpdateAudit(LinearityTestFinishedEvent notification,
            IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (storageResolver == null) throw new ArgumentNullException(nameof(storageResolver));

            var auditLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            if (notification.Test.TestId.Stage == CertificateStage.AsFound)
            {
                // The log is created on first use with the event's test id. An existing log keeps
                // its TestId even if a later event carries a different one.
                if (auditLog.LinearityAndSensitivityLogAsFound == null)
                {
                    auditLog.LinearityAndSensitivityLogAsFound = new LinearityAndSensitivityTestLog
                    {
                        TestId = notification.Test.TestId.Id,
                        PointLogs = new Collection<LinearityAndSensitivityPointLog>()
                    };
                }

                // UpdateAudit adds to this collection in place, so the Set call below stores its
                // changes.
                UpdateAudit(notification, auditLog.LinearityAndSensitivityLogAsFound.PointLogs, cancellationToken);
            }
            else
            {
                if (auditLog.LinearityAndSensitivityLogAsLeft == null)
                {
                    auditLog.LinearityAndSensitivityLogAsLeft = new LinearityAndSensitivityTestLog
                    {
                        TestId = notification.Test.TestId.Id,
                        PointLogs = new Collection<LinearityAndSensitivityPointLog>()
                    };
                }

                UpdateAudit(notification, auditLog.LinearityAndSensitivityLogAsLeft.PointLogs, cancellationToken);
            }

            await storageResolver.Set(auditLog, cancellationToken).ConfigureAwait(false);
        }

        private void UpdateAudit(LinearityTestFinishedEvent notification,
            Collection<LinearityAndSensitivityPointLog> pointLogs, CancellationToken cancellationToken)
        {
            // On cancellation no point logs are touched, but the caller still goes on to call Set
            // with the audit log.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            IList<LinearityTestPointDto> points = notification.Test.Points;

            foreach (var point in points)
            {
                // Points are matched by point number, and the first match wins if there are
                // duplicates. Event points with no log yet get a new entry appended.
                var pointLog = pointLogs.FirstOrDefault(x => x.PointNumber == point.PointId.PointNo);
                if (pointLog == null)
                {
                    pointLog = new LinearityAndSensitivityPointLog
                    {
                        PointNumber = point.PointId.PointNo
                    };
                    pointLogs.Add(pointLog);
                }

                // Load and tare are set only while empty, so the values from the first event for a
                // point are kept and later events do not overwrite them.
                if (pointLog.Load == null)
                {
                    pointLog.Load = _typeMapper.Map<TestLoadDto, TestLoad>(point.TestLoad);
                }

                if (pointLog.Tare == null)
                {
                    pointLog.Tare = point.Tare.ToDisplay();
                }
            }
        }
    }
}
