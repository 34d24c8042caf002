/*
 * Records how long a named screen was shown, together with its events, into every registered audit
 * log store when MediatR publishes a screen log notification. Handle checks the notification
 * first. Under a lock shared by all handler instances, it then reads each store, drops any earlier
 * entry for the same screen and start time, appends a fresh entry and writes the store back.
 * Publishing a notification again for the same screen and start time therefore replaces its entry
 * rather than duplicating it.
 */
using MediatR;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Engine.Navigation.ScreenLog;

using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Handlers
{
    public class ScreenTimeMonitorHandler : INotificationHandler<ScreenLogDataNotification<DeviceTestIdDto>>
    {

        private readonly IStorageRegistry _storageRegistry;

        /// <summary>
        /// Static, so the one-at-a-time rule spans all instances of the handler, not just one
        /// object.
        /// </summary>
        private static readonly SemaphoreSlim _screenLogLock = new SemaphoreSlim(1, 1);

        public ScreenTimeMonitorHandler(IStorageRegistry storageRegistry)
        {
            _storageRegistry = storageRegistry.
                ThrowIfNull(nameof(storageRegistry));
        }

        public async Task Handle(ScreenLogDataNotification<DeviceTestIdDto> notification, CancellationToken cancellationToken)
        {
            if (notification is null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            // Notifications without a screen name are ignored and write nothing to any store.
            if (string.IsNullOrWhiteSpace(notification.ScreenName))
            {
                return;
            }

            // Each store is read, updated and written in turn, and one notification is applied at a
            // time so that updates do not overwrite each other. Exceptions reach the caller.
            await _screenLogLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                foreach (var storage in _storageRegistry.GetRegisteredResolvers<AuditLog>())
                {
                    var audit = await storage.Get(cancellationToken).
                    ConfigureAwait(false);

                    TryRemoveExistingScreenLog(audit, notification);
                    AddScreenLog(audit, notification);

                    await storage.Set(audit, cancellationToken).
                        ConfigureAwait(false);
                }
            }
            finally
            {
                _screenLogLock.Release();
            }
        }


        private static void TryRemoveExistingScreenLog(AuditLog audit,
            ScreenLogDataNotification<DeviceTestIdDto> notification)
        {
            // Only the first entry is removed whose start time matches by EqualsExact and whose
            // screen name matches ignoring case, so "Main" at the same start replaces an entry
            // stored as "MAIN".
            var foundScreen = audit.Screens.FirstOrDefault(c => c.StartTime.EqualsExact(notification.StartTime) &&
            c.Screen.Equals(notification.ScreenName, StringComparison.OrdinalIgnoreCase));

            if (foundScreen != null)
            {
                audit.Screens.Remove(foundScreen);
            }
        }

        private static void AddScreenLog(AuditLog audit, ScreenLogDataNotification<DeviceTestIdDto> notification)
        {
            var events = notification.Events.
                Select(@event => new ScreenTimeEventsLog 
                {
                    EventTimeStamp = @event.EventTimeStamp,
                    Name = @event.Event
                });

            // Elapsed is derived from the two times, so a start of 10:00:00 and an end of 10:00:45
            // stores 45 seconds; a missing TestId leaves Test null.
            audit.Screens.Add(new ScreenTimeLog
            {
                Test = notification.TestId?.ToDataModel(),
                Screen = notification.ScreenName,
                StartTime = notification.StartTime,
                EndTime = notification.EndTime,
                Elapsed = notification.EndTime.Subtract(notification.StartTime),
                Events = events.ToReadOnlyCollection()
            });
        }
    }
}
