/*
 * Each event is handled against every registered AwiccCertificate resolver. A repeatability audit
 * entry keyed by the event's test identity (stage name, article id, lane number, conveyor number)
 * is guaranteed to exist before control passes to the subclass's DoUpdateAudit. Missing entries
 * are appended with the indication collection method from the method selection read model as their
 * Source, and they are saved at once. DoUpdateAudit then edits the same certificate instance that
 * this step returned.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Extensions;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.StaticTests;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.DynamicRepeatability
{
    /// <summary>
    /// T must supply a TestId whose stage, article, lane and conveyor select the repeatability
    /// entry that this handler and its subclasses work on.
    /// </summary>
    public abstract class DynamicRepeatabilityAuditHandler<T> : INotificationHandler<T>
        where T : DomainEvent, IDynamicRepeatabilityAuditEvent
    {
        private readonly IStorageRegistry _storageRegistry;
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        /// <summary>
        /// Overrides receive a certificate that already holds a matching repeatability entry. They
        /// are responsible for saving any changes through resolver.Set.
        /// </summary>
        public abstract Task DoUpdateAudit(T notification, AwiccCertificate certificate, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken);

        protected DynamicRepeatabilityAuditHandler(IStorageRegistry storageRegistry,
             IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        public async Task Handle(T notification, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            // The resolvers are handled in parallel and no order between them is relied on. One
            // failing resolver faults the whole Handle call, but only after the other resolvers
            // have finished.
            await Task.WhenAll(_storageRegistry
                .GetRegisteredResolvers<AwiccCertificate>()
                .Select(async resolver =>
                {
                    var certificate = await EnsureDynamicRepeatabilityAuditCreated(notification, resolver, cancellationToken).ConfigureAwait(false);
                    // Runs strictly after the ensure step for this resolver, so lookups that use
                    // First find the entry.
                    await DoUpdateAudit(notification, certificate, resolver, cancellationToken).ConfigureAwait(false);
                }))
                .ConfigureAwait(false);
        }

        private async Task<AwiccCertificate> EnsureDynamicRepeatabilityAuditCreated(
            T notification, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            // When the resolver holds no certificate yet, a blank one is created and later saved
            // if an entry is added.
            var certificate = (await resolver.Get(cancellationToken).ConfigureAwait(false))
                ?? new AwiccCertificate();

            // The missing parent objects are filled in before searching, so a partly populated
            // certificate does not throw.
            certificate.TestExecution ??= new TestExecution();
            certificate.TestExecution.DynamicRepeatability ??= new List<DynamicRepeatabilityTestAudit>();

            var testId = notification.TestId;

            // A match needs equal stage name, article id, lane and conveyor. An event that differs
            // in any one of these, such as lane 3 instead of lane 4, gets its own entry.
            if (!certificate.TestExecution.DynamicRepeatability.Any(x =>
                x.Setup.Stage == testId.Stage.Name &&
                x.Setup.ArticleId == testId.ArticleId &&
                x.Setup.LaneNumber == testId.LaneNumber &&
                x.Setup.ConveyorNumber == testId.ConveyorNumber))
            {
                // The read model is queried only on the path that creates an entry.
                var testMethods = await _methodSelectionReadModelRepository.GetTestMethodsReadModelAsync(cancellationToken).ConfigureAwait(false);

                // The existing entries are copied in their current order and the new entry is
                // appended at the end.
                certificate.TestExecution.DynamicRepeatability = new List<DynamicRepeatabilityTestAudit>(certificate.TestExecution.DynamicRepeatability)
                {
                    new DynamicRepeatabilityTestAudit{ Setup = new DynamicTestSetupAudit
                    {
                        Source = testMethods.IndicationCollectMethod,
                        Stage = testId.Stage.Name,
                        ArticleId = testId.ArticleId,
                        LaneNumber = testId.LaneNumber,
                        ConveyorNumber = testId.ConveyorNumber
                    } }
                };

                // The entry is persisted before DoUpdateAudit runs, so it survives even if that
                // step fails.
                await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
            }

            // The caller passes this same instance to DoUpdateAudit.
            return certificate;
        }
    }
}
