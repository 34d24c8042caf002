/*
 * Turns each screen-log notification into a ScreenTimeLog in the audit log, recording the screen
 * name, start and end times, elapsed time, the logged events, and the test id and stage when a
 * test id is present. An existing entry with the same start time and screen name is removed before
 * the new one is added.
 */
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Engine.Navigation.ScreenLog;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;

namespace PRIRONOR.Certificates.EP.Storage.Application.SceenTimeMonitor.Handlers
{
    public class ScreenTimeMonitorHandler : UpdateStorageNotificationHandler<ScreenLogDataNotification<TestId>>
    {
        private readonly ITypeMapper _typeMapper;

        public ScreenTimeMonitorHandler(
            IStorageRegistry storageRegistry, ITypeMapper typeMapper) : base(storageRegistry)
        {
            // The mapper converts the shared CertificateStage enum into the storage model's stage
            // enum for the new entry.
            _typeMapper = typeMapper?? throw new System.ArgumentNullException(nameof(typeMapper));
        }

        protected override async Task DoUpdateAudit(ScreenLogDataNotification<TestId> notification, IModelStorageResolver<PRIRONOR.Certificates.EP.Storage.Models.Audit.AuditLog> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null) { throw new System.ArgumentNullException(nameof(notification)); }

            if (storageResolver == null) { throw new System.ArgumentNullException(nameof(storageResolver)); }

            // Each notification event is copied into a storage event, keeping its timestamp and
            // storing its Event text as Name.
            var eventsLogs = new Collection<ScreenTimeEventsLog>();
            notification.Events.ToList().ForEach(c =>
                {
                    eventsLogs.Add(new ScreenTimeEventsLog
                    {
                        EventTimeStamp = c.EventTimeStamp,
                        Name = c.Event
                    });
                });

            var auditLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // A match needs EqualsExact on the start time and a case-insensitive screen name, so
            // "Balance" and "BALANCE" with the same start count as one entry. Removing the match
            // before adding means a repeated notification replaces the entry and does not
            // duplicate it.
            var screenLog = auditLog.Screens.FirstOrDefault(c => c.StartTime.EqualsExact(notification.StartTime) && c.Screen.Equals(notification.ScreenName, StringComparison.OrdinalIgnoreCase));
            if (screenLog != null)
            {
                auditLog.Screens.Remove(screenLog);
            }

            // Without a test id the entry gets Guid.Empty and the AsFound stage. Elapsed is
            // EndTime minus StartTime, so a start of 10:00:00 and an end of 10:02:30 give 2
            // minutes 30 seconds.
            auditLog.Screens.Add(new ScreenTimeLog
            {
                TestId = notification.TestId != null ? notification.TestId.Id : Guid.Empty,
                Stage = notification.TestId != null ? _typeMapper.Map<CertificateStage, Certificates.EP.Storage.Models.Common.CertificateStage>(notification.TestId.Stage) : Certificates.EP.Storage.Models.Common.CertificateStage.AsFound,
                Screen = notification.ScreenName,
                StartTime = notification.StartTime,
                EndTime = notification.EndTime,
                Elapsed = notification.EndTime.Subtract(notification.StartTime),
                Events = eventsLogs
            });

            await storageResolver.Set(auditLog, cancellationToken).ConfigureAwait(false);
        }
    }
}
