/*
 * Applies a linearity point's new test load both to the stored certificate and to the audit log.
 * DoUpdateStorage overwrites the load on the matching certificate point. DoUpdateAudit records the
 * same mapped load in the AsFound or AsLeft linearity log, creating the log and the point's entry
 * on first use. Each method loads its model through its own resolver, edits it in memory, and
 * saves it with Set.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers;

public class LinearityPointLoadChangedNotificationHandler : UpdateStorageNotificationHandler<LinearityPointLoadChangedEvent>
{
    private readonly ITypeMapper _typeMapper;

    public LinearityPointLoadChangedNotificationHandler(IStorageRegistry storageRegistry, ITypeMapper typeMapper)
        : base(storageRegistry)
    {
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    protected override async Task DoUpdateStorage(LinearityPointLoadChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

        var point = certificate.Tests.FindLinearityPoint(notification.PointId);

        if (point != null)
        {
            // The load DTO is mapped into a new TestLoad that replaces the old value. A point that
            // is not found is skipped silently.
            point.Load = _typeMapper.Map<Shared.Application.Common.Dto.TestLoadDto, TestLoad>(notification.TestLoad);
        }

        await storageResolver
            .Set(certificate, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Keeps one LinearityAndSensitivityTestLog per stage, holding one point log per point number.
    /// Each call sets only that point log's Load, replacing any earlier value.
    /// </summary>
    protected override async Task DoUpdateAudit(LinearityPointLoadChangedEvent notification, IModelStorageResolver<AuditLog> storageResolver, CancellationToken cancellationToken)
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

        // Only AsFound goes to the AsFound log; every other stage value goes to the AsLeft log.
        if (notification.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
        {
            // On the first change for this stage, ??= creates the log already holding an entry for
            // this point. For example, a first change to point 3 creates a log with one point log
            // numbered 3, which the lookup below then finds. TestId is set only here, so later
            // events keep the first test's id.
            auditLog.LinearityAndSensitivityLogAsFound ??= new LinearityAndSensitivityTestLog
            {
                TestId = notification.PointId.TestId.Id,
                PointLogs = new System.Collections.ObjectModel.Collection<LinearityAndSensitivityPointLog>
                {
                    new LinearityAndSensitivityPointLog
                    {
                        PointNumber = notification.PointId.PointNo,
                    },
                },
            };

            // When the log already existed, a later change to another point, say point 5, finds
            // nothing and gets a new point log appended.
            var point = auditLog.LinearityAndSensitivityLogAsFound.PointLogs.FirstOrDefault(x => x.PointNumber == notification.PointId.PointNo);
            if (point == null)
            {
                point = new LinearityAndSensitivityPointLog
                {
                    PointNumber = notification.PointId.PointNo,
                };
                auditLog.LinearityAndSensitivityLogAsFound.PointLogs.Add(point);
            }

            // The mapped load overwrites whatever load the point log held.
            point.Load = _typeMapper.Map<Shared.Application.Common.Dto.TestLoadDto, TestLoad>(notification.TestLoad);
        }
        else
        {
            // Mirrors the AsFound branch for the AsLeft log, with the same create-on-first-use and
            // append-if-missing steps.
            auditLog.LinearityAndSensitivityLogAsLeft ??= new LinearityAndSensitivityTestLog
            {
                TestId = notification.PointId.TestId.Id,
                PointLogs = new System.Collections.ObjectModel.Collection<LinearityAndSensitivityPointLog>
                {
                    new LinearityAndSensitivityPointLog
                    {
                        PointNumber = notification.PointId.PointNo,
                    },
                },
            };

            var point = auditLog.LinearityAndSensitivityLogAsLeft.PointLogs.FirstOrDefault(x => x.PointNumber == notification.PointId.PointNo);
            if (point == null)
            {
                point = new LinearityAndSensitivityPointLog
                {
                    PointNumber = notification.PointId.PointNo,
                };
                auditLog.LinearityAndSensitivityLogAsLeft.PointLogs.Add(point);
            }

            point.Load = _typeMapper.Map<Shared.Application.Common.Dto.TestLoadDto, TestLoad>(notification.TestLoad);
        }

        await storageResolver
            .Set(auditLog, cancellationToken)
            .ConfigureAwait(false);
    }
}
