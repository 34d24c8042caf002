/*
 * Applies a changed reading of a repeatability test to two stored models obtained from resolvers.
 * In the certificate, the matching reading's indication, source and optional timestamp are
 * overwritten. In the audit log, a history entry for the previous value is appended and the
 * current value is recorded. Both overrides read their model, change it in memory and write it
 * back with Set. The audit side runs only for confirmed changes and picks the as-found or as-left
 * log list by the test's stage.
 */
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers
{
    public class RepeatabilityTestReadingChangedNotificationHandler : UpdateStorageNotificationHandler<RepeatabilityTestReadingChangedEvent>
    {
        private readonly IEnumMapper _enumMapper;
        private readonly IValueChangeReasonDescription _valueChangeReasonDescription;

        public RepeatabilityTestReadingChangedNotificationHandler(
            IStorageRegistry storageRegistry,
            IEnumMapper enumMapper,
            IValueChangeReasonDescription valueChangeReasonDescription) : base(storageRegistry)
        {
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
            _valueChangeReasonDescription = valueChangeReasonDescription ?? throw new ArgumentNullException(nameof(valueChangeReasonDescription));
        }

        protected override async Task DoUpdateStorage(RepeatabilityTestReadingChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null) { throw new ArgumentNullException(nameof(notification)); }
            if (storageResolver == null) { throw new ArgumentNullException(nameof(storageResolver)); }

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // The test is found by its id and the reading by a position equal to the event's
            // reading number; if either is missing, nothing is changed, but the certificate is
            // still written back below.
            var test = certificate.Tests.FindRepeatabilityTest(notification.ReadingId.PointId.TestId);
            var reading = test?.Point.Readings.FirstOrDefault(x => x.Position == notification.ReadingId.ReadingNo);

            if (reading != null)
            {
                // A new indication object replaces the old one, so source and timestamp must be
                // set on it afterwards; without an event timestamp, the timestamp stays as the new
                // indication carries it.
                reading.Indication = notification.Indication.ToIndication(notification.ReadingId.ReadingNo);
                reading.Indication.Source = _enumMapper.Convert<Shared.Enums.ValueSource, ValueSource>(notification.ChangeSource);

                if (notification.Timestamp.HasValue)
                {
                    reading.Indication.TimeStamp = notification.Timestamp.Value;
                }
            }

            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }

        protected override async Task DoUpdateAudit(RepeatabilityTestReadingChangedEvent notification, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null) { throw new ArgumentNullException(nameof(notification)); }
            if (storageResolver == null) { throw new ArgumentNullException(nameof(storageResolver)); }
            // Unconfirmed changes update the certificate only; the audit log is neither read nor
            // written for them.
            if (!notification.IsConfirmed) return;

            var epLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // Every stage other than AsFound, not just an as-left stage, is logged in the as-left
            // list.
            if (notification.ReadingId.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
            {
                UpdateAudit(notification, epLog.RepeatabilityLogsAsFound);
            }
            else
            {
                UpdateAudit(notification, epLog.RepeatabilityLogsAsLeft);
            }

            await storageResolver.Set(epLog, cancellationToken).ConfigureAwait(false);
        }

        private void UpdateAudit(
            RepeatabilityTestReadingChangedEvent notification,
            System.Collections.ObjectModel.Collection<RepeatabilityTestLog> testLogs)
        {
            // Test and reading log entries are created on first use, so the first confirmed change
            // for a reading builds the whole path; the point number is set only at creation and is
            // not updated afterwards.
            var test = testLogs.FirstOrDefault(x => x.TestId == notification.ReadingId.PointId.TestId.Id);

            if (test == null)
            {
                test = new RepeatabilityTestLog()
                {
                    TestId = notification.ReadingId.PointId.TestId.Id,
                    PointLog = new RepeatabilityPointLog() { PointNumber = notification.ReadingId.PointId.PointNo }
                };

                testLogs.Add(test);
            }

            var reading = test.PointLog.Records.FirstOrDefault(x => x.IndicationNumber == notification.ReadingId.ReadingNo);

            if (reading == null)
            {
                reading = new TrackableIndication() { IndicationNumber = notification.ReadingId.ReadingNo };
                test.PointLog.Records.Add(reading);
            }

            // The previous indication is archived into Tracking before the record is overwritten
            // with the new one; a missing event timestamp is stored as default DateTimeOffset
            // rather than left empty.
            reading.Tracking.Add(new HistoricalIndication()
            {
                Source = _enumMapper.Convert<Shared.Enums.ValueSource, ValueSource>(notification.ChangeSource),
                TimeStamp = notification.Timestamp ?? default(DateTimeOffset),
                Display = notification.PreviousIndication.ToDisplay().Display,
                IndicationNumber = notification.ReadingId.ReadingNo,
                Value = (decimal)notification.PreviousIndication,
                Reason = _enumMapper.Convert<Shared.Enums.ValueChangeReason, ValueChangeReason>(notification.ChangeReason),
                ReasonDescription = _valueChangeReasonDescription.GetDescription(notification.ChangeReason)
            });
            
            // The record's own fields always mirror the latest change, so after two confirmed
            // changes Tracking holds both previous values while the record shows the second new
            // value with its source, reason and description.
            reading.Source = _enumMapper.Convert<Shared.Enums.ValueSource, ValueSource>(notification.ChangeSource);
            reading.TimeStamp = notification.Timestamp ?? default(DateTimeOffset);
            reading.Display = notification.Indication.ToDisplay().Display;
            reading.Value = notification.Indication.ToDisplay().Value;
            reading.Reason = _enumMapper.Convert<Shared.Enums.ValueChangeReason, ValueChangeReason>(notification.ChangeReason);
            reading.ReasonDescription = _valueChangeReasonDescription.GetDescription(notification.ChangeReason);
        }
    }
}
