/*
 * Applies a restart of static-repeatability indications to each storage's certificate audit. The
 * entry is chosen by stage, lane, conveyor and range number. Every indication in the event's batch
 * is inserted or updated by position, and the model is saved once at the end.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.Shared.Infrastructure;
using NorreRo.Common.Domain.Common.ValueObjects;


namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.StaticRepeatability
{
    public sealed class StaticRepeatabilityIndicationsResetHandler
        : StaticRepeatabilityAuditHandler<StaticRepeatabilityIndicationRestartEvent>
    {
        public StaticRepeatabilityIndicationsResetHandler(IStorageRegistry storageRegistry,
                                                          IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
            : base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        public override async Task DoUpdateAudit(StaticRepeatabilityIndicationRestartEvent notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver,
                                                 CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            // First throws InvalidOperationException if no entry matches all four keys, so the
            // entry must already exist before the batch is applied.
            var repeatability = certificate.TestExecution.StaticRepeatability.First(x => x.Setup.Stage == notification.TestId.Stage.Name && x.Setup.LaneNumber == notification.TestId.LaneNumber && x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber && x.Setup.RangeNo == notification.TestId.RangeNo);

            // An empty batch leaves the readings as they are, but the certificate is still saved.
            foreach (var indication in notification.Indications)
            {
                var value = repeatability.Readings.FirstOrDefault(x => x.Position == indication.Position);
                if (value == null)
                {
                    // The raw OriginalValue is stored and a missing RangeId becomes 0. The reason
                    // is the event-wide one, and the time is each indication's own.
                    value = new IndicationAuditItem
                    {
                        Position = indication.Position,
                        Value = indication.OriginalValue,
                        RangeNumber = indication.RangeId.GetValueOrDefault(),
                        Reason = notification.Reason.Name,
                        ConfirmTime = indication.Timestamp
                    };
                    repeatability.Readings.Add(value);
                    // A new reading skips the update branch, so it starts without Tracking
                    // history.
                    continue;
                }

                // The snapshot is taken before any assignment, so it holds the values being
                // replaced.
                value.Tracking.Add(value.MapToHistorical());
                value.Position = indication.Position;
                value.Value = indication.OriginalValue;
                value.RangeNumber = indication.RangeId.GetValueOrDefault();
                value.Reason = notification.Reason.Name;
                value.ConfirmTime = indication.Timestamp;
            }

            // One save after the loop persists all changes in the batch together.
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
