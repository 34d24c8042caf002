/*
 * A single confirmed dynamic repeatability reading is recorded in the audit. After the base
 * handler has ensured the test's entry, the reading at the event's position is looked up. If none
 * exists, a new reading is added. If one exists, its current state is archived into Tracking and
 * its fields are overwritten with the event's values. The whole certificate is then saved through
 * the same resolver, and this runs once per registered resolver.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.DynamicRepeatability
{
    public sealed class DynamicRepeatabilityIndicationValueAuditCompletedHandler : DynamicRepeatabilityAuditHandler<DynamicRepeatabilityIndicationValueAuditCompleted>
    {
        public DynamicRepeatabilityIndicationValueAuditCompletedHandler(IStorageRegistry storageRegistry, 
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository) : base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        public override async Task DoUpdateAudit(DynamicRepeatabilityIndicationValueAuditCompleted notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (certificate == null) throw new ArgumentNullException(nameof(certificate));
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            // The base ensure step has just created or found an entry for this TestId, so First
            // finds a match here and does not throw.
            var repeatability = certificate.TestExecution.DynamicRepeatability.First(x =>
                x.Setup.Stage == notification.TestId.Stage.Name &&
                x.Setup.ArticleId == notification.TestId.ArticleId &&
                x.Setup.LaneNumber == notification.TestId.LaneNumber &&
                x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber);

            // Readings are keyed by position, and only the first reading at that position is
            // updated.
            var readingAudit = repeatability.Readings.FirstOrDefault(x => x.Position == notification.Position);

            if (readingAudit == null)
            {
                readingAudit = new IndicationAuditItem
                {
                    Position = notification.Position,
                    Value = notification.OriginalValue.RoundedValue,
                    RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0,
                    Reason = notification.Reason.Name,
                    ConfirmTime = notification.Timestamp
                };

                repeatability.Readings.Add(readingAudit);
            }
            else
            {
                // The historical item is appended before any field is overwritten, so it is built
                // from the reading's previous state. Moving this line below the assignments would
                // archive the new values instead.
                readingAudit.Tracking.Add(readingAudit.MapToHistorical());

                readingAudit.Position = notification.Position;
                readingAudit.Value = notification.OriginalValue.RoundedValue;
                readingAudit.RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0;
                readingAudit.Reason = notification.Reason.Name;
                readingAudit.ConfirmTime = notification.Timestamp;
            }

            // Saves the whole certificate, including any entry the ensure step created, back
            // through the resolver it was loaded from.
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
