/*
 * Records a test load calibration audit entry for an article whenever a matching domain event is
 * published through MediatR. For each registered certificate storage resolver, Handle first makes
 * sure the stored certificate has a calibration entry keyed by the event's ArticleId, saving it
 * only when an entry was added. It then passes that certificate to the subclass's DoUpdateAudit.
 * All resolvers are processed concurrently and independently, each with its own certificate
 * instance.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Audit.Events.TestLoadCalibration;

public abstract class TestLoadCalibrationAuditHandler<T> : INotificationHandler<T> where T : DomainEvent, ITestLoadCalibrationAuditEvent
{
    private readonly IStorageRegistry _storageRegistry;

    protected TestLoadCalibrationAuditHandler(IStorageRegistry storageRegistry)
    {
        _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
    }

    public async Task Handle(T notification, CancellationToken cancellationToken)
    {
        if (notification is null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        // Resolvers run in parallel, but within each one the ensure step finishes before
        // DoUpdateAudit, so the subclass can rely on an entry for ArticleId existing.
        await Task.WhenAll(
            _storageRegistry.GetRegisteredResolvers<AwiccCertificate>().Select(
                async resolver =>
                {
                    AwiccCertificate c = await EnsureTestLoadCalibrationAuditCreated(notification, resolver, cancellationToken).ConfigureAwait(false);
                    await this.DoUpdateAudit(notification, c, resolver, cancellationToken).ConfigureAwait(false);
                })).ConfigureAwait(false);
    }

    private static async Task<AwiccCertificate> EnsureTestLoadCalibrationAuditCreated(T notification, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken)
    {
        if (notification is null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        if (resolver is null)
        {
            throw new ArgumentNullException(nameof(resolver));
        }

        // A missing certificate, TestExecution or calibration list is created on the fly, so an
        // empty store yields a new certificate holding one calibration entry.
        AwiccCertificate certificate = await resolver.Get(cancellationToken).ConfigureAwait(false) ?? new AwiccCertificate();
        certificate.TestExecution ??= new TestExecution();
        certificate.TestExecution.TestLoadCalibration ??= new List<TestLoadCalibrationAudit>();

        // Entries are matched only by ArticleId, so a second event for the same article adds
        // nothing and skips the write.
        if (!certificate.TestExecution.TestLoadCalibration.Any(x => x.Setup.ArticleId == notification.ArticleId))
        {
            var calibrationAudits = new List<TestLoadCalibrationAudit>(certificate.TestExecution.TestLoadCalibration)
            {
                new TestLoadCalibrationAudit
                {
                    Setup = new BaseArticleSetupAudit
                    {
                        ArticleId = notification.ArticleId,
                        Source = notification.Method.Name,
                    }
                }
            };
            // The property is replaced by a copy holding the old entries plus the new one, rather
            // than appended in place.
            certificate.TestExecution.TestLoadCalibration = calibrationAudits;
            await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
        }

        return certificate;
    }

    /// <summary>
    /// Handle does not save after this call, so changes made here are stored only if the
    /// implementation calls resolver.Set itself.
    /// </summary>
    public abstract Task DoUpdateAudit(T notification, AwiccCertificate model, IModelStorageResolver<AwiccCertificate> resolver, CancellationToken cancellationToken);
}
