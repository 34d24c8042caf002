/*
 * Applies a changed linearity test reading to two stores: the EP certificate and its audit log.
 * The base handler supplies a storage resolver for each, and for both this handler reads the model
 * with Get, changes it in memory and writes it back with Set. The certificate gets the new reading
 * on the matching linearity point. The audit log is touched only for confirmed changes. There, the
 * reading's point log gets a history entry holding the previous indication, and its current value,
 * source, timestamp and reason are then overwritten with the new ones.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Services;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers
{
    public class LinearityTestReadingChangedNotificationHandler : UpdateStorageNotificationHandler<LinearityTestReadingChangedEvent>
    {
        /// <summary>
        /// Converts the shared ValueSource and ValueChangeReason enums into their storage
        /// counterparts for both the certificate and the audit entries.
        /// </summary>
        private readonly IEnumMapper _enumMapper;
        /// <summary>
        /// Turns a change reason into the ReasonDescription text stored on audit records.
        /// </summary>
        private readonly IValueChangeReasonDescription _valueChangeReasonDescription;

        public LinearityTestReadingChangedNotificationHandler(
            IStorageRegistry storageRegistry,
            IEnumMapper enumMapper,
            IValueChangeReasonDescription valueChangeReasonDescription) : base(storageRegistry)
        {
	        // Both dependencies are checked here, so the update methods can use them without null
	        // checks.
	        _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
            _valueChangeReasonDescription = valueChangeReasonDescription ??
                                            throw new ArgumentNullException(nameof(valueChangeReasonDescription));
        }

        protected override async Task DoUpdateStorage(
            LinearityTestReadingChangedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver,
            CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
            // The point is looked up by its PointId. If no point matches, the certificate is left
            // unchanged.
            var point = certificate.Tests.FindLinearityPoint(notification.ReadingId.PointId);
            if (point != null)
            {
                // The whole reading is replaced rather than edited, so only one reading per point
                // is kept. Its Position and IndicationNumber both come from ReadingNo.
                point.Reading = new TestReading
                {
                    Position = notification.ReadingId.ReadingNo,
                    Indication = new Indication
                    {
                        Value = notification.Indication.OriginalValue,
                        Source = _enumMapper.Convert<Shared.Enums.ValueSource, Storage.Models.Common.ValueSource>(notification.Source),
                        TimeStamp = notification.Timestamp.GetValueOrDefault(),
                        IndicationNumber = notification.ReadingId.ReadingNo,
                        Display = notification.Indication.ToDisplay().Display,
                    },
                };
            }

            // Set runs even when no point matched, which writes back the certificate exactly as it
            // was loaded.
            await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }

        protected override async Task DoUpdateAudit(
            LinearityTestReadingChangedEvent notification,
            IModelStorageResolver<AuditLog> storageResolver,
            CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            // Unconfirmed changes return without loading or saving the audit log.
            if (notification.IsConfirmed)
            {
                var auditLog = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
                // Only AsFound goes to the AsFound log. Every other stage is logged as AsLeft.
                if (notification.ReadingId.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
                {
                    // The test log is created on first use with this event's TestId. An existing
                    // log keeps its TestId even if a later event carries a different one.
                    if (auditLog.LinearityAndSensitivityLogAsFound == null)
                    {
                        auditLog.LinearityAndSensitivityLogAsFound = new LinearityAndSensitivityTestLog
                        {
                            TestId = notification.ReadingId.PointId.TestId.Id,
                            PointLogs = new Collection<LinearityAndSensitivityPointLog>()
                        };
                    }

                    // The point logs are changed in place inside the audit log, so the Set below
                    // stores these changes.
                    UpdateAudit(notification, auditLog.LinearityAndSensitivityLogAsFound.PointLogs);
                }
                else
                {
                    if (auditLog.LinearityAndSensitivityLogAsLeft == null)
                    {
                        auditLog.LinearityAndSensitivityLogAsLeft = new LinearityAndSensitivityTestLog
                        {
                            TestId = notification.ReadingId.PointId.TestId.Id,
                            PointLogs = new Collection<LinearityAndSensitivityPointLog>()
                        };
                    }

                    UpdateAudit(notification, auditLog.LinearityAndSensitivityLogAsLeft.PointLogs);
                }

                await storageResolver.Set(auditLog, cancellationToken).ConfigureAwait(false);
            }
        }

        private void UpdateAudit(
            LinearityTestReadingChangedEvent notification,
            Collection<LinearityAndSensitivityPointLog> pointLogs)
        {
            // Point logs are matched by PointNo within the chosen stage. A point seen for the
            // first time gets a new log, so each point number has at most one log per stage.
            var pointLog = pointLogs.FirstOrDefault(x => x.PointNumber == notification.ReadingId.PointId.PointNo);
            if (pointLog == null)
            {
                pointLog = new LinearityAndSensitivityPointLog {PointNumber = notification.ReadingId.PointId.PointNo};
                pointLogs.Add(pointLog);
            }

            // Only the first record of a point is ever used. A new record is created, with this
            // reading's number, only when the list is empty. Later readings for the same point are
            // tracked on that same record.
            var indicationLog = pointLog.Records.FirstOrDefault();
            if (indicationLog == null)
            {
                indicationLog = new TrackableIndication
                {
                    IndicationNumber = notification.ReadingId.ReadingNo,
                };
                pointLog.Records.Add(indicationLog);
            }

            // The history entry stores the notification's PreviousIndication. It shares the
            // source, timestamp and reason with the new value set below, so each entry records the
            // old value together with why it was replaced.
            indicationLog.Tracking.Add(new HistoricalIndication
            {
                Source = _enumMapper.Convert<Shared.Enums.ValueSource, Storage.Models.Common.ValueSource>(notification.Source),
                TimeStamp = notification.Timestamp.GetValueOrDefault(),
                Display = notification.PreviousIndication.ToDisplay().Display,
                IndicationNumber = notification.ReadingId.ReadingNo,
                Value = notification.PreviousIndication.ToDisplay().Value,
                Reason = _enumMapper.Convert<Shared.Enums.ValueChangeReason, Storage.Models.Common.ValueChangeReason>(notification.ChangeReason),
                ReasonDescription = _valueChangeReasonDescription.GetDescription(notification.ChangeReason)
            });

            // The record's current fields now take the new indication. After several changes, the
            // record holds the latest value and Tracking holds every value it replaced, in order.
            indicationLog.Source =
                _enumMapper.Convert<Shared.Enums.ValueSource, Storage.Models.Common.ValueSource>(notification.Source);
            indicationLog.TimeStamp = notification.Timestamp.GetValueOrDefault();
            indicationLog.Display = notification.Indication.ToDisplay().Display;
            indicationLog.Value = notification.Indication.ToDisplay().Value;
            indicationLog.Reason = _enumMapper.Convert<Shared.Enums.ValueChangeReason, Storage.Models.Common.ValueChangeReason>(notification.ChangeReason);
            indicationLog.ReasonDescription = _valueChangeReasonDescription.GetDescription(notification.ChangeReason);
        }
    }
}
