/*
 * Each incoming event is applied once per registered AwiccCertificate storage resolver. First the
 * stored certificate is made to hold a dynamic eccentricity audit entry for the event's test
 * identity, and then the subclass's DoUpdateAudit receives that certificate. An entry is
 * identified by stage name, article id, lane number and conveyor number. When no entry matches,
 * one is appended with its Source taken from the method selection read model, and it is saved
 * before the subclass runs, so subclasses can assume a matching entry exists.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.DynamicEccentricity
{
    public abstract class DynamicEccentricityAuditHandler<T> : INotificationHandler<T>
        where T : DomainEvent, IDynamicEccentricityAuditEvent
    {
        private readonly IStorageRegistry _storageRegistry;
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        /// <summary>
        /// Called only after the ensure step for the same resolver. The certificate passed in
        /// already contains a matching entry, and an override must call resolver.Set itself for its
        /// changes to be stored.
        /// </summary>
        public abstract Task DoUpdateAudit(T notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken);

        protected DynamicEccentricityAuditHandler(IStorageRegistry storageRegistry,
             IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        public async Task Handle(T notification, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            // Every resolver gets its own task and the tasks run concurrently. Each task loads,
            // creates and saves its own certificate. If any task throws, the awaited WhenAll
            // rethrows once all tasks have finished.
            await Task.WhenAll(_storageRegistry
                .GetRegisteredResolvers<AwiccCertificate>()
                .Select(async resolver =>
                {
                    // The ensure step must come before DoUpdateAudit, because overrides look up
                    // the entry with a call that throws when nothing matches.
                    var certificate = await EnsureDynamicEccentricityAuditCreated(notification, resolver, cancellationToken).ConfigureAwait(false);
                    await DoUpdateAudit(notification, certificate, resolver, cancellationToken).ConfigureAwait(false);
                }))
                .ConfigureAwait(false);
        }

        private async Task<AwiccCertificate> EnsureDynamicEccentricityAuditCreated(
            T notification, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            // A null result from Get means nothing is stored for this resolver yet, so a new empty
            // certificate is started.
            var certificate = (await resolver.Get(cancellationToken).ConfigureAwait(false))
                ?? new AwiccCertificate();

            // Missing branches are created here so the Any lookup below never runs on a null
            // TestExecution or list.
            certificate.TestExecution ??= new TestExecution();
            certificate.TestExecution.DynamicEccentricity ??= new List<DynamicEccentricityTestAudit>();

            var testId = notification.TestId;

            // All four fields must match. For example, an entry with the same stage, article and
            // lane but conveyor 2 does not match an event for conveyor 1, so a second entry is
            // added.
            if (!certificate.TestExecution.DynamicEccentricity.Any(x =>
                x.Setup.Stage == testId.Stage.Name &&
                x.Setup.ArticleId == testId.ArticleId &&
                x.Setup.LaneNumber == testId.LaneNumber &&
                x.Setup.ConveyorNumber == testId.ConveyorNumber))
            {
                // The read model is fetched only when a new entry is needed.
                var testMethods = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false);

                // The list is rebuilt as a copy of the existing entries with the new entry last,
                // and then reassigned to the certificate.
                certificate.TestExecution.DynamicEccentricity = new List<DynamicEccentricityTestAudit>(certificate.TestExecution.DynamicEccentricity)
                {
                    new DynamicEccentricityTestAudit{ Setup = new DynamicTestSetupAudit
                    {
                        Source = testMethods.IndicationCollectMethod,
                        Stage = testId.Stage.Name,
                        ArticleId = testId.ArticleId,
                        LaneNumber = testId.LaneNumber,
                        ConveyorNumber = testId.ConveyorNumber
                    } }
                };

                // The new entry is saved right away, so it stays stored even if DoUpdateAudit
                // later fails before its own save.
                await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
            }

            return certificate;
        }
    }
}
