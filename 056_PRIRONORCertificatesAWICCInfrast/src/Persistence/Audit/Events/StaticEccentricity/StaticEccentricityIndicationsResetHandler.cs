/*
 * Applies a restart of static-eccentricity indications to each storage's audit. The event carries
 * a batch of indications and one reason. Each indication is inserted or updated by position in the
 * entry the base handler ensured, and the model is saved once after the whole batch.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.Shared.Infrastructure;
using NorreRo.Common.Domain.Common.ValueObjects;


namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.StaticEccentricity
{
    public sealed class StaticEccentricityIndicationsResetHandler
        : StaticEccentricityAuditHandler<StaticEccentricityIndicationRestartEvent>
    {
        public StaticEccentricityIndicationsResetHandler(IStorageRegistry storageRegistry,
                                                         IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
            : base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        public override async Task DoUpdateAudit(StaticEccentricityIndicationRestartEvent notification, AwiccCertificate model, IModelStorageResolver<AwiccCertificate> resolver,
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

            // The base handler added or found this entry for the same stage, lane and conveyor
            // before calling, so First finds it.
            var eccentricity = model.TestExecution.StaticEccentricity.First(x => x.Setup.Stage == notification.TestId.Stage.Name && x.Setup.LaneNumber == notification.TestId.LaneNumber && x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber);
            // An empty batch changes no readings, but the model is still saved below.
            foreach (var indication in notification.Indications)
            {
                var value = eccentricity.Readings.FirstOrDefault(x => x.Position == indication.Position);
                if (value == null)
                {
                    // Value takes OriginalValue as it stands and a missing RangeId gives 0. The
                    // reason comes from the event and is shared by the batch, while the time comes
                    // from each indication.
                    value = new IndicationAuditItem
                    {
                        Position = indication.Position,
                        Value = indication.OriginalValue,
                        RangeNumber = indication.RangeId.GetValueOrDefault(),
                        Reason = notification.Reason.Name,
                        ConfirmTime = indication.Timestamp
                    };
                    eccentricity.Readings.Add(value);
                    // Skips the update branch, so a newly added reading starts with no Tracking
                    // history.
                    continue;
                }

                // Taken before the fields below change, so the history holds the pre-restart
                // state.
                value.Tracking.Add(value.MapToHistorical());
                value.Position = indication.Position;
                value.Value = indication.OriginalValue;
                value.RangeNumber = indication.RangeId.GetValueOrDefault();
                value.Reason = notification.Reason.Name;
                value.ConfirmTime = indication.Timestamp;
            }
            // One save after the loop writes every change in the batch together.
            await resolver.Set(model, cancellationToken).ConfigureAwait(false);
        }
    }
}
