/*
 * Defines the shared steps for handlers of static repeatability audit events: for every registered
 * storage resolver of AwiccCertificate, it loads or creates the certificate and makes sure it
 * holds a static repeatability test entry for the event's TestId. It then passes that certificate
 * and resolver to the subclass's DoUpdateAudit. Resolvers are handled concurrently through
 * Task.WhenAll, each with its own load, ensure and update sequence. When a missing entry is added,
 * the certificate is saved through that resolver before DoUpdateAudit runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.StaticTests;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.StaticRepeatability
{
    /// <summary>
    /// The constraint lets one base class serve any domain event that also carries a static
    /// repeatability TestId.
    /// </summary>
    public abstract class StaticRepeatabilityAuditHandler<T> : INotificationHandler<T> where T : DomainEvent, IStaticRepeatabilityAuditEvent
    {
        private readonly IStorageRegistry _storageRegistry;
        /// <summary>
        /// Used only when a missing setup entry has to be created, to fill its Source.
        /// </summary>
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        /// <summary>
        /// Called once per resolver, after the certificate is known to contain an entry whose Setup
        /// matches the event's TestId on stage name, lane, conveyor and range.
        /// </summary>
        public abstract Task DoUpdateAudit(T notification, AwiccCertificate certificate,
            IModelStorageResolver<AwiccCertificate> resolver,
            CancellationToken cancellationToken);

        protected StaticRepeatabilityAuditHandler(IStorageRegistry storageRegistry, IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        public async Task Handle(T notification, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            // Starts all resolver pipelines at once and waits for all of them; a failure in any
            // pipeline faults the returned task.
            await Task.WhenAll(
                _storageRegistry.GetRegisteredResolvers<AwiccCertificate>()
                    .Select(async (resolver) =>
                        {
                            var certificate = await EnsureStaticRepeatabilityAuditCreated(notification, resolver, cancellationToken).ConfigureAwait(false);
                            await DoUpdateAudit(notification, certificate, resolver, cancellationToken).ConfigureAwait(false);
                        }))
                .ConfigureAwait(false);
        }

        private async Task<AwiccCertificate> EnsureStaticRepeatabilityAuditCreated(T notification, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            // A resolver that returns null yields a blank certificate, so later steps never see a
            // null model.
            var certificate = await resolver.Get(cancellationToken).ConfigureAwait(false);
            if (certificate == null) certificate = new AwiccCertificate();

            // Creates missing levels of the object graph so the lookup below can run on a new or
            // partly filled certificate.
            certificate.TestExecution ??= new PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.TestExecution();

            if (certificate.TestExecution.StaticRepeatability == null) 
                certificate.TestExecution.StaticRepeatability = new List<StaticRepeatabilityTestAudit>();

            var staticTestId = notification.TestId;
            // An entry counts as present only when all four keys match; the stage is compared by
            // its Name string.
            if (!certificate.TestExecution.StaticRepeatability.Any(x => x.Setup.Stage == staticTestId.Stage.Name
                                                                                 && x.Setup.LaneNumber  == staticTestId.LaneNumber
                                                                                 && x.Setup.ConveyorNumber == staticTestId.ConveyorNumber
                                                                                 && x.Setup.RangeNo == staticTestId.RangeNo))
            {
                // Fetched only when an entry is missing, and separately for each resolver that
                // needs one.
                var source = (await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false))
                                            .IndicationCollectMethod;

                // Replaces the list with a copy that ends with the new entry, keeping every
                // existing entry in its order.
                certificate.TestExecution.StaticRepeatability = new List<StaticRepeatabilityTestAudit>(certificate.TestExecution.StaticRepeatability)
                {
                    new StaticRepeatabilityTestAudit
                    {
                        Setup = new StaticRepeatabilityTestSetupAudit
                        {
                            Stage = staticTestId.Stage.Name,
                            LaneNumber = staticTestId.LaneNumber,
                            ConveyorNumber =  staticTestId.ConveyorNumber,
                            Source = source,
                            RangeNo = staticTestId.RangeNo
                        }
                    }
                };

                // Saves only when an entry was added. Any default created above also forces this
                // branch, because a new list is empty, so nothing built here is left unsaved.
                await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
            }

            return certificate;
        }
    }
}
