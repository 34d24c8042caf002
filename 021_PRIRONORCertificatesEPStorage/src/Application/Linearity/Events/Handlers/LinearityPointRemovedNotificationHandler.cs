/*
 * Removes linearity points named by a point-removed event from the stored certificate and from the
 * audit log. Each point id names a test and a point number. DoUpdateStorage deletes the matching
 * point from that test. DoUpdateAudit deletes the matching point log from the AsFound or AsLeft
 * linearity log. Both methods load their model, change it for every listed point, and then save it
 * once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers;

public class LinearityPointRemovedNotificationHandler : UpdateStorageNotificationHandler<LinearityPointRemovedEvent>
{
    private readonly ITypeMapper _typeMapper;

    public LinearityPointRemovedNotificationHandler(IStorageRegistry storageRegistry, ITypeMapper typeMapper)
        : base(storageRegistry)
    {
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    protected override async Task DoUpdateStorage(LinearityPointRemovedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

        foreach (var point in notification.Points)
        {
            // The test named by the point's TestId is dereferenced straight away, so it must exist
            // on the certificate.
            var test = certificate.Tests.FindTest(point.PointId.TestId);
            // Points are matched by number only, within the chosen test. With several matching
            // entries, only the first is removed.
            var removedPoint = test.Points.FirstOrDefault(x => x.PointNumber == point.PointId.PointNo);
            test.Points.Remove(removedPoint);
        }

        await storageResolver
            .Set(certificate, cancellationToken)
            .ConfigureAwait(false);
    }

    protected override async Task DoUpdateAudit(LinearityPointRemovedEvent notification, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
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

        foreach (var point in notification.Points)
        {
            // Only AsFound selects the AsFound log; any other stage selects the AsLeft log. Either
            // log may still be null if it was never created.
            var linearityAuditLog = point.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound
                ? auditLog.LinearityAndSensitivityLogAsFound
                : auditLog.LinearityAndSensitivityLogAsLeft;

            // The ?. short-circuits when the stage's log does not exist. Such a point, and a point
            // with no log entry, are both skipped rather than failing.
            var removedPoint = linearityAuditLog?.PointLogs.FirstOrDefault(x => x.PointNumber == point.PointId.PointNo);
            if (removedPoint != null)
            {
                linearityAuditLog.PointLogs.Remove(removedPoint);
            }
        }

        await storageResolver
            .Set(auditLog, cancellationToken)
            .ConfigureAwait(false);
    }
}
