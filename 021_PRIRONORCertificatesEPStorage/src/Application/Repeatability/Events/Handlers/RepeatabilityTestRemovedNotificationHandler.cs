/*
 * Removes one repeatability test from the stored certificate and its entry from the audit log. The
 * event's TestId supplies the stage and the id. The stage chooses between the AsFound and AsLeft
 * parts of the certificate, and between the matching audit collections. Each method loads its
 * model through the resolver it is given, removes the entry whose TestId matches the id, and saves
 * the result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers;

public class RepeatabilityTestRemovedNotificationHandler : UpdateStorageNotificationHandler<RepeatabilityTestRemovedEvent>
{
    public RepeatabilityTestRemovedNotificationHandler(IStorageRegistry storageRegistry)
        : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityTestRemovedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
        if (notification == null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        if (storageResolver == null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        var certificate = await storageResolver
            .Get(cancellationToken)
            .ConfigureAwait(false);

        // Any stage other than AsFound falls through to AsLeft.
        var test = notification.Test.TestId.Stage switch
        {
            Shared.Enums.CertificateStage.AsFound => certificate.Tests.AsFound,
            _ => certificate.Tests.AsLeft
        };

        // If the stage has no tests at all, the method returns before Set, so nothing is written
        // back.
        if (test == null)
        {
            return;
        }

        // Only the first test with a matching id is removed. When none matches, FirstOrDefault
        // yields null and that null is passed to Remove.
        test.Repeatability.Remove(test.Repeatability.FirstOrDefault(x => x.TestId == notification.Test.TestId.Id));

        await storageResolver
            .Set(certificate, cancellationToken)
            .ConfigureAwait(false);
    }

    protected override async Task DoUpdateAudit(RepeatabilityTestRemovedEvent notification, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
    {
        if (notification == null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        if (storageResolver == null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        var auditLog = await storageResolver
            .Get(cancellationToken)
            .ConfigureAwait(false);

        // The audit collection is chosen the same way, so AsFound maps to AsFound and every other
        // stage maps to AsLeft. Unlike the certificate path, this collection is not checked for
        // null.
        var collection = notification.Test.TestId.Stage switch
        {
            Shared.Enums.CertificateStage.AsFound => auditLog.RepeatabilityLogsAsFound,
            _ => auditLog.RepeatabilityLogsAsLeft
        };

        // Removes at most the first log entry whose TestId matches.
        collection.Remove(collection.FirstOrDefault(x => x.TestId == notification.Test.TestId.Id));

        await storageResolver
            .Set(auditLog, cancellationToken)
            .ConfigureAwait(false);
    }
}
