/*
 * Records SEOI test audit data in the AwiccCertificate held by each registered storage resolver
 * when a matching domain event is handled. The abstract base fans out over all resolvers at once.
 * For each one it first makes sure the certificate, its TestExecution, the SEOI list and an entry
 * for the event's stage, lane and conveyor all exist, saving when it adds a new entry. It then
 * passes that same certificate to the subclass's DoUpdateAudit. Both concrete handlers find the
 * entry by the same three-part key, add or update indication readings by position, archive the old
 * values into Tracking before overwriting, and save again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Events;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.StaticTests;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.SEOI
{
    /// <summary>
    /// The constraint lets the base read TestId from any event type it handles, and that TestId is
    /// the key for the SEOI entry.
    /// </summary>
    public abstract class SEOIAuditHandler<T> : INotificationHandler<T> where T : DomainEvent, ISEOIAuditEvent
    {
        /// <summary>
        ///     The storage registry.
        /// </summary>
        private readonly IStorageRegistry _storageRegistry;

        /// <summary>
        ///     The method selection read model repository.
        /// </summary>
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        /// <summary>
        /// Both dependencies are required, so a null fails at construction with
        /// ArgumentNullException rather than later inside Handle.
        /// </summary>
        protected SEOIAuditHandler(IStorageRegistry storageRegistry, IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        public async Task Handle(T notification, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            // Each resolver has its own stored certificate and is processed independently.
            // Awaiting WhenAll rethrows the first failure only after every per-resolver task has
            // finished.
            var resolvers = _storageRegistry.GetRegisteredResolvers<AwiccCertificate>();
            await Task.WhenAll(resolvers.Select(async resolver =>
            {
                // The order matters: DoUpdateAudit looks up the entry with First, which throws if
                // EnsureSEOIAuditCreated has not added it for this resolver.
                var certificate = await EnsureSEOIAuditCreated(notification, resolver, cancellationToken).ConfigureAwait(false);
                await DoUpdateAudit(notification, certificate, resolver, cancellationToken).ConfigureAwait(false);
            })).ConfigureAwait(false);
        }

        /// <summary>
        /// Implementations get a non-null certificate whose SEOI list holds an entry matching
        /// notification.TestId. They are expected to save it through the given resolver.
        /// </summary>
        public abstract Task DoUpdateAudit(T notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the stored certificate, or a new one when Get yields null. Set is called here
        /// only when an SEOI entry is added. A TestExecution or list created without a new entry is
        /// saved only by the subclass's later Set.
        /// </summary>
        private async Task<AwiccCertificate> EnsureSEOIAuditCreated(T notification, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            // Load track if exists
            var certificate = await resolver.Get(cancellationToken).ConfigureAwait(false) ?? new AwiccCertificate();

            // Create the track report if didn't exist
            if (certificate.TestExecution == null)
            {
                certificate.TestExecution = new TestExecution();
            }

            // Create SEOI audit
            if (certificate.TestExecution.SEOI == null)
            {
                certificate.TestExecution.SEOI = new List<SEOITestAudit>();
            }

            // An entry matches on three fields together. For example, a TestId with lane 2 and
            // conveyor 1 does not match a stored entry with the same stage name and lane 2 but
            // conveyor 3, so a second entry is created.
            var testId = notification.TestId;

            // Check if it's a new SEOI
            if (!certificate.TestExecution.SEOI.Any(x => x.Setup.Stage == testId.Stage.Name && x.Setup.LaneNumber == testId.LaneNumber && x.Setup.ConveyorNumber == testId.ConveyorNumber))
            {
                // The read model is fetched only when an entry is created, and its
                // IndicationCollectMethod is stored as the entry's Source.
                var methodsReadModel = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false);
                var indicationcollectionSource = methodsReadModel.IndicationCollectMethod;

                var seoiAudit = new SEOITestAudit
                {
                    Setup = new BaseTestSetupAudit
                    {
                        Stage = testId.Stage.Name,
                        LaneNumber = testId.LaneNumber,
                        ConveyorNumber = testId.ConveyorNumber,
                        Source = indicationcollectionSource
                    }
                };

                // The list is replaced by a copy with the new entry appended, so the certificate
                // ends up referencing a new list instance.
                certificate.TestExecution.SEOI = new List<SEOITestAudit>(certificate.TestExecution.SEOI)
                {
                    seoiAudit
                };

                // Saves the new entry right away, before the subclass changes readings and saves
                // again.
                await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
            }

            return certificate;
        }
    }

    /// <summary>
    /// Handles a reset event carrying several indications, and adds or updates a reading for each
    /// one.
    /// </summary>
    public sealed class SEOIIndicationsResetHandler : SEOIAuditHandler<SEOIIndicationsResetEvent>
    {
        public SEOIIndicationsResetHandler(IStorageRegistry storageRegistry, IMethodSelectionReadModelRepository methodSelectionReadModelRepository) : base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        public override async Task DoUpdateAudit(SEOIIndicationsResetEvent notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            // The base guarantees this entry exists, so First does not throw here.
            var audit = certificate.TestExecution.SEOI.First(x => x.Setup.Stage == notification.TestId.Stage.Name && x.Setup.LaneNumber == notification.TestId.LaneNumber && x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber);

            foreach (var indication in notification.Indications)
            {
                // Readings are keyed by Position. If one event contains two indications with the
                // same position, the second one finds the reading the first created, archives it,
                // and overwrites it.
                var reading = audit.Readings.FirstOrDefault(x => x.Position == indication.Position);
                if (reading == null)
                {
                    // A missing RangeId falls back to its default value. Reason comes from the
                    // event, so every reading written by one event gets the same reason.
                    reading = new IndicationAuditItem
                    {
                        Position = indication.Position,
                        Value = indication.OriginalValue,
                        RangeNumber = indication.RangeId.GetValueOrDefault(),
                        Reason = notification.Reason.Name,
                        ConfirmTime = indication.Timestamp
                    };

                    audit.Readings.Add(reading);
                }
                else
                {
                    // The current values are snapshotted into Tracking before being overwritten,
                    // so Tracking grows by one entry per update.
                    reading.Tracking.Add(reading.MapToHistorical());
                    reading.Position = indication.Position;
                    reading.Value = indication.OriginalValue;
                    reading.RangeNumber = indication.RangeId.GetValueOrDefault();
                    reading.Reason = notification.Reason.Name;
                    reading.ConfirmTime = indication.Timestamp;
                }
            }

            // Saves once per resolver after all indications are applied, not once per indication.
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Handles a single indication value event for one position. The stored value is
    /// OriginalValue.RoundedValue.
    /// </summary>
    public sealed class SEOIIndicationValueAuditCompletedHandler : SEOIAuditHandler<SEOIIndicationValueAuditCompleted>
    {
        public SEOIIndicationValueAuditCompletedHandler(IStorageRegistry storageRegistry, IMethodSelectionReadModelRepository methodSelectionReadModelRepository) : base(storageRegistry, methodSelectionReadModelRepository)
        {
        }

        public override async Task DoUpdateAudit(SEOIIndicationValueAuditCompleted notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            var audit = certificate.TestExecution.SEOI.First(x => x.Setup.Stage == notification.TestId.Stage.Name && x.Setup.LaneNumber == notification.TestId.LaneNumber && x.Setup.ConveyorNumber == notification.TestId.ConveyorNumber);
            // Uses the same position-based add-or-update rule as the reset handler, applied to
            // just one reading.
            var reading = audit.Readings.FirstOrDefault(x => x.Position == notification.Position);
            if (reading == null)
            {
                // A null RangeId becomes RangeNumber 0 through the null-conditional and coalesce.
                reading = new IndicationAuditItem
                {
                    Position = notification.Position,
                    Value = notification.OriginalValue.RoundedValue,
                    RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0,
                    Reason = notification.Reason.Name,
                    ConfirmTime = notification.Timestamp
                };

                audit.Readings.Add(reading);
            }
            else
            {
                // The prior state is archived before the fields are replaced, which keeps the
                // reading's history.
                reading.Tracking.Add(reading.MapToHistorical());
                reading.Position = notification.Position;
                reading.Value = notification.OriginalValue.RoundedValue;
                reading.RangeNumber = notification.OriginalValue.RangeId?.Value ?? 0;
                reading.Reason = notification.Reason.Name;
                reading.ConfirmTime = notification.Timestamp;
            }

            // Saves the certificate through the same resolver it was loaded from.
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }
    }
}
