/*
 * Replaces a repeatability test on the certificate with a newly separated test, and points its
 * audit history at the new test's id. DoUpdateStorage removes the test with the old id from the
 * stage named by OldTestId and appends the mapped new test. DoUpdateAudit keeps the existing audit
 * entry but rewrites its TestId, so the history follows the replacement. Both methods load, edit
 * and save their own model.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers;

public class RepeatabilityTestSeparatedNotificationHandler : UpdateStorageNotificationHandler<RepeatabilityTestSeparatedEvent>
{
    private readonly ITypeMapper _typeMapper;

    public RepeatabilityTestSeparatedNotificationHandler(IStorageRegistry storageRegistry, ITypeMapper typeMapper)
        : base(storageRegistry)
    {
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    protected override async Task DoUpdateStorage(RepeatabilityTestSeparatedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

        // The old id's stage picks the part of the certificate. The new test is added to that same
        // part, whatever stage its own id carries.
        var test = notification.OldTestId.Stage == Shared.Enums.CertificateStage.AsFound
            ? certificate.Tests.AsFound
            : certificate.Tests.AsLeft;
        // Single requires exactly one test with the old id. If there are none or several, it
        // throws before anything is saved.
        test.Repeatability.Remove(test.Repeatability.Single(t => t.TestId == notification.OldTestId.Id));
        // The new test is appended at the end of the collection, not placed where the old one was.
        test.Repeatability.Add(_typeMapper.Map<RepeatabilityTestDto, RepeatabilityTest>(notification.Test));

        await storageResolver
            .Set(certificate, cancellationToken)
            .ConfigureAwait(false);
    }

    protected override async Task DoUpdateAudit(RepeatabilityTestSeparatedEvent notification, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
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

        // The audit collection is picked using the old id's stage, matching the choice made in
        // DoUpdateStorage.
        var logs = notification.OldTestId.Stage == Shared.Enums.CertificateStage.AsFound
            ? auditLog.RepeatabilityLogsAsFound
            : auditLog.RepeatabilityLogsAsLeft;
        // Only the first entry with the old id is retargeted. When there is no entry, the log is
        // saved unchanged.
        var log = logs.FirstOrDefault(x => x.TestId == notification.OldTestId.Id);
        if (log != null)
        {
            // The log entry is renamed rather than removed and re-added, so any history it already
            // holds stays under the new test id.
            log.TestId = notification.Test.TestId.Id;
        }

        await storageResolver
            .Set(auditLog, cancellationToken)
            .ConfigureAwait(false);
    }
}
