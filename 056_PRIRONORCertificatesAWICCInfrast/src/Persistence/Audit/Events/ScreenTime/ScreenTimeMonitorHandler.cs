/*
 * Writes a timing record for one screen visit into the certificate held by each registered store.
 * For a notification with a non-blank screen name, each store's certificate is loaded and any log
 * with the exact same start time and screen name is removed. A new ScreenTimeLog is then added,
 * holding the mapped test id, the times, the elapsed duration and a copy of the events, and the
 * certificate is saved.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.Navigation.ScreenLog;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;
using ISFS.Core;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.ScreenTime
{
    public class ScreenTimeMonitorHandler : INotificationHandler<ScreenLogDataNotification<CertificateTestIdDto>>
    {
        private readonly IStorageRegistry _storageRegistry;
        private readonly ITypeMapper _typeMapper;

        /// <summary>
        /// Both dependencies are required, and a null throws at construction.
        /// </summary>
        public ScreenTimeMonitorHandler(IStorageRegistry storageRegistry, ITypeMapper typeMapper)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        public Task Handle(ScreenLogDataNotification<CertificateTestIdDto> notification, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            // Blank or whitespace-only screen names are ignored, and nothing is written to any
            // store.
            if (string.IsNullOrWhiteSpace(notification.ScreenName))
            {
                return Task.CompletedTask;
            }

            // Each store is written by its own task. The returned task completes when every store
            // has been written, and exceptions raised in the lambda reach the caller through it.
            return Task.WhenAll(_storageRegistry.GetRegisteredResolvers<AwiccCertificate>()
                .Select(async storage =>
                {
                    var result = await storage.Get(cancellationToken).ConfigureAwait(false);
                    // A fresh events collection is built inside each store's task, so no two
                    // stores share one instance.
                    var eventsLogs = new Collection<ScreenTimeEventsLog>();
                    notification.Events.ForEach(c => eventsLogs.Add(new ScreenTimeEventsLog
                    {
                        EventTimeStamp = c.EventTimeStamp,
                        Name = c.Event
                    }));

                    // Makes the write a replace: a repeated notification for "Home" with the same
                    // start time removes the earlier "home" log, because the screen name match
                    // ignores case.
                    var screenLog = result.Screens.FirstOrDefault(c => c.StartTime.EqualsExact(notification.StartTime) && c.Screen.Equals(notification.ScreenName, StringComparison.OrdinalIgnoreCase));
                    if (screenLog != null)
                    {
                        result.Screens.Remove(screenLog);
                    }

                    // Elapsed is end minus start. For example, a start of 10:00:00 and an end of
                    // 10:00:45 gives 45 seconds.
                    result.Screens.Add(new ScreenTimeLog
                    {
                        TestId = _typeMapper.Map<CertificateTestIdDto, TestId>(notification.TestId),
                        Screen = notification.ScreenName,
                        StartTime = notification.StartTime,
                        EndTime = notification.EndTime,
                        Elapsed = notification.EndTime.Subtract(notification.StartTime),
                        Events = eventsLogs
                    });

                    // Each store saves the certificate it loaded itself, so the stores are written
                    // independently.
                    await storage.Set(result, cancellationToken).ConfigureAwait(false);
                }));
        }
    }
}
