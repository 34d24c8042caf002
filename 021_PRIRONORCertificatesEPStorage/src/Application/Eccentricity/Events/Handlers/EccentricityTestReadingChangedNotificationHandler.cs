/*
 * Applies an eccentricity reading-changed event to two stored models: the certificate and its
 * audit log. DoUpdateStorage picks the as-found or as-left eccentricity point and replaces its
 * readings with ones built from the event's current readings. DoUpdateAudit finds or creates that
 * stage's eccentricity test log and hands its point log to UpdateAudit. UpdateAudit keeps one
 * record per reading number, adding the previous indication as history and overwriting the record
 * with the new one. Each update method gets its model from the resolver, changes it in memory and
 * then writes it back with Set.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Services;
using CertificateStage = PRIRONOR.Certificates.Shared.Enums.CertificateStage;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
    public class EccentricityTestReadingChangedNotificationHandler :
        UpdateStorageNotificationHandler<EccentricityTestReadingChangedEvent>
    {
        private readonly IEnumMapper _enumMapper;
        private readonly IValueChangeReasonDescription _valueChangeReasonDescription;

        /// <summary>
        /// The mapper and the description service are checked for null here, while
        /// storageRegistration goes to the base constructor unchecked in this class.
        /// </summary>
        public EccentricityTestReadingChangedNotificationHandler(IStorageRegistry storageRegistration,
            IEnumMapper enumMapper, IValueChangeReasonDescription valueChangeReasonDescription) : base(
            storageRegistration)
        {
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
            _valueChangeReasonDescription = valueChangeReasonDescription ??
                                            throw new ArgumentNullException(nameof(valueChangeReasonDescription));
        }

        protected override async Task DoUpdateStorage(EccentricityTestReadingChangedEvent notification,
            IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var model = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // Any stage other than AsFound selects the as-left point, and the null-conditional
            // chain yields null when the tests, the stage or its eccentricity section is missing.
            var test = notification.PointId.TestId.Stage == CertificateStage.AsFound
                ? model.Tests?.AsFound?.Eccentricity?.Point
                : model.Tests?.AsLeft?.Eccentricity?.Point;

            // With no point the event's readings are dropped, but the unchanged model is still
            // written back below.
            if (test != null)
            {
                // The whole collection is replaced rather than merged, so a reading missing from
                // CurrentReadings disappears from storage. For a reading with ReadingNo 3,
                // IndicationNumber, PlatterLoc and Position all become 3. A missing timestamp or
                // indication falls back to the default of its type.
                test.Readings = new global::System.Collections.ObjectModel.Collection<EccentricityReading>(
                    notification.CurrentReadings.Select(x => new EccentricityReading
                        {
                            Deviation = x.Deviation.ToDisplay(),
                            Indication = new PRIRONOR.Certificates.EP.Storage.Models.Common.Indication()
                            {
                                TimeStamp = x.TimeStamp.GetValueOrDefault(),
                                IndicationNumber = x.ReadingId.ReadingNo,
                                Value = x.Indication.GetValueOrDefault().OriginalValue,
                                Source = _enumMapper.Convert<Shared.Enums.ValueSource, PRIRONOR.Certificates.EP.Storage.Models.Common.ValueSource>(x.Source),
                                Display = x.Indication.GetValueOrDefault().ToDisplay().Display,
                            },
                            PlatterLoc = x.ReadingId.ReadingNo,
                            Position = x.ReadingId.ReadingNo
                        })
                        .ToList()
                );
            }

            // This runs even when no point was found, so the stored model is rewritten either way.
            await storageResolver.Set(model, cancellationToken).ConfigureAwait(false);
        }

        protected override async Task DoUpdateAudit(EccentricityTestReadingChangedEvent notification,
            IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (storageResolver == null)
            {
                throw new ArgumentNullException(nameof(storageResolver));
            }

            var model = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

            // Same stage rule as the certificate update: every stage that is not AsFound is logged
            // under as-left.
            if (notification.PointId.TestId.Stage == CertificateStage.AsFound)
            {
                // The log is created only on first use and takes its TestId from this event, and a
                // log that already exists keeps its TestId.
                if (model.EccentricityLogAsFound == null)
                {
                    model.EccentricityLogAsFound = new EccentricityTestLog
                    {
                        TestId = notification.PointId.TestId.Id,
                        PointLog = new EccentricityPointLog()
                    };
                }

                UpdateAudit(notification, model.EccentricityLogAsFound.PointLog);
            }
            else
            {
                if (model.EccentricityLogAsLeft == null)
                {
                    model.EccentricityLogAsLeft = new EccentricityTestLog
                    {
                        TestId = notification.PointId.TestId.Id,
                        PointLog = new EccentricityPointLog()
                    };
                }

                UpdateAudit(notification, model.EccentricityLogAsLeft.PointLog);
            }

            await storageResolver.Set(model, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Walks notification.Readings, not the CurrentReadings used for storage, and skips every
        /// reading that is not confirmed.
        /// </summary>
        private void UpdateAudit(EccentricityTestReadingChangedEvent notification, EccentricityPointLog pointLog)
        {
            foreach(var reading in notification.Readings)
            {
                if (reading.IsConfirmed)
                {
                    // Records are matched by reading number and the first match is taken, so later
                    // changes to the same reading go into the same record.
                    var item = pointLog.Records.FirstOrDefault(x =>
                        x.IndicationNumber == reading.ReadingId.ReadingNo);
                    if (item == null)
                    {
                        item = new TrackableIndication
                        {
                            IndicationNumber = reading.ReadingId.ReadingNo
                        };
                        pointLog.Records.Add(item);
                    }

                    // The history entry holds the previous indication together with this change's
                    // source, timestamp and reason. If reading 2 changes from 10.0 to 10.5, the
                    // entry stores 10.0 and the record below is set to 10.5.
                    item.Tracking.Add(new HistoricalIndication
                    {
                        Source = _enumMapper.Convert<Shared.Enums.ValueSource, Models.Common.ValueSource>(reading.ChangeSource),
                        TimeStamp = reading.TimeStamp.GetValueOrDefault(),
                        IndicationNumber = reading.ReadingId.ReadingNo,
                        Display = reading.PreviousIndication.ToDisplay().Display,
                        Value = reading.PreviousIndication.ToDisplay().Value,
                        Reason = _enumMapper.Convert<Shared.Enums.ValueChangeReason, ValueChangeReason>(reading.ChangeReason),
                        ReasonDescription = _valueChangeReasonDescription.GetDescription(reading.ChangeReason)
                    });

                    // The record is then overwritten with the new values, so it shows the latest
                    // confirmed change while Tracking keeps the earlier ones.
                    item.Source = _enumMapper.Convert<Shared.Enums.ValueSource, Models.Common.ValueSource>(reading.ChangeSource);
                    item.TimeStamp = reading.TimeStamp.GetValueOrDefault();
                    item.Display = reading.Indication.ToDisplay().Display;
                    item.Value = reading.Indication.ToDisplay().Value;
                    item.Reason = _enumMapper.Convert<Shared.Enums.ValueChangeReason, ValueChangeReason>(reading.ChangeReason);
                    item.ReasonDescription = _valueChangeReasonDescription.GetDescription(reading.ChangeReason);
                }
            }
        }
    }
}
