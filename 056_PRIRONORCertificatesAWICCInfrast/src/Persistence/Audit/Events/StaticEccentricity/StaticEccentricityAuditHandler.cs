/*
 * Keeps the static-eccentricity section of each stored certificate audit in step with incoming
 * domain events. Handle sends the event to every certificate storage in the storage registry. For
 * each one it first makes sure the certificate, its test execution and an entry for the event's
 * stage, lane and conveyor exist, saving only if the entry had to be added. It then hands the same
 * model to the derived class's DoUpdateAudit, which can rely on that entry being present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.StaticTests;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Infrastructure;


namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.StaticEccentricity
{
    /// <summary>
    /// T supplies the TestId whose stage, lane and conveyor identify the audit entry.
    /// </summary>
    public abstract class StaticEccentricityAuditHandler<T> : INotificationHandler<T> where T : DomainEvent, IStaticEccentricityAuditEvent
    {
        private readonly IStorageRegistry _storageRegistry;
        /// <summary>
        /// Read only when a new entry is created, to record the selected indication collection
        /// method.
        /// </summary>
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        /// <summary>
        /// Runs once per storage, after the entry exists; implementations change the given model in
        /// place and save it themselves through resolver.
        /// </summary>
        public abstract Task DoUpdateAudit(T notification, AwiccCertificate model, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken);

        protected StaticEccentricityAuditHandler(IStorageRegistry storageRegistry,
                                                 IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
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

            // The async lambdas start when Task.WhenAll enumerates the sequence, so storages are
            // processed concurrently, each in ensure-then-update order; with no registered
            // resolvers nothing runs.
            var declarations = _storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(async resolver =>
            {
                var model = await EnsureStaticEccentricityAuditCreated(notification, resolver, cancellationToken).ConfigureAwait(false);
                // Must follow the ensure step, because derived classes find the entry with First,
                // which throws when nothing matches.
                await DoUpdateAudit(notification, model, resolver, cancellationToken).ConfigureAwait(false);
            });

            // If any storage fails, the awaited task rethrows once all of them have finished.
            await Task.WhenAll(declarations).ConfigureAwait(false);
        }

        private async Task<AwiccCertificate> EnsureStaticEccentricityAuditCreated(T notification, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            var certificate = await resolver.Get(cancellationToken).ConfigureAwait(false);
            // A storage with no certificate gets an empty one; its entry list is then empty, so it
            // is always saved below.
            if (certificate == null)
            {
                certificate = new AwiccCertificate();
            }

            if (certificate.TestExecution == null)
            {
                certificate.TestExecution = new TestExecution();
            }

            if (certificate.TestExecution.StaticEccentricity == null)
            {
                certificate.TestExecution.StaticEccentricity = new List<StaticEccentricityTestAudit>();
            }

            var testId = notification.TestId;
            // Matching needs stage name, lane and conveyor together: with an entry for lane 1 and
            // conveyor 2, an event for lane 1 and conveyor 3 adds a second entry.
            if (certificate.TestExecution.StaticEccentricity.Any(x => x.Setup.Stage == testId.Stage.Name && x.Setup.LaneNumber == testId.LaneNumber && x.Setup.ConveyorNumber == testId.ConveyorNumber) == false)
            {
                var mediumStability = (await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false)).IndicationCollectMethod;
                // Assigns a new list holding the existing entries followed by the new one, instead
                // of adding to the current list.
                certificate.TestExecution.StaticEccentricity = new List<StaticEccentricityTestAudit>(certificate.TestExecution.StaticEccentricity)
                {
                    new StaticEccentricityTestAudit
                    {
                        Setup = new BaseTestSetupAudit
                        {
                            Stage = testId.Stage.Name,
                            LaneNumber = testId.LaneNumber,
                            ConveyorNumber = testId.ConveyorNumber,
                            Source = mediumStability
                        }
                    }
                };
                // When an entry already matched, nothing is saved here and persisting is left to
                // DoUpdateAudit.
                await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
            }

            return certificate;
        }
    }
}
