/*
 * Applies a changed load for an eccentricity test's measuring point to two stored models: the
 * certificate and its audit log. Both overrides read their model through the given resolver,
 * change it in memory and write the whole object back with Set. Each picks the as-found branch
 * when the test stage is AsFound and the as-left branch for any other stage. The certificate
 * update only touches a point that already exists, while the audit update creates the per-stage
 * log entry on first use. The constructor rejects a null type mapper, which only the audit path
 * uses.
 */
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers;

/// <summary>
/// Обработчик уведомления о том, что нагрузка точки измерений теста чистоты хода изменена.
/// </summary>
public class EccentricityPointLoadChangedNotificationHandler : UpdateStorageNotificationHandler<EccentricityPointLoadChangedEvent>
{
    /// <summary>
    /// Maps the event's load DTO to the audit model's TestLoad; only DoUpdateAudit uses it.
    /// </summary>
    private readonly ITypeMapper _typeMapper;

    /// <inheritdoc/>
    public EccentricityPointLoadChangedNotificationHandler(IStorageRegistry storageRegistration, ITypeMapper typeMapper)
        : base(storageRegistration)
    {
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    /// <inheritdoc/>
    protected override async Task DoUpdateStorage(
        EccentricityPointLoadChangedEvent notification,
        IModelStorageResolver<Models.EpCertificate> storageResolver,
        CancellationToken cancellationToken)
    {
        if (notification is null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        if (storageResolver is null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        Models.EpCertificate storage = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
        // An execution without an eccentricity test is skipped as well.
        var point = notification.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound
            ? storage.Tests?.AsFound?.Eccentricity?.Point : storage.Tests?.AsLeft?.Eccentricity?.Point;
        // The new load replaces the point's previous one whole, so weights not listed in the event
        // are dropped, not merged. Each used weight becomes a WeightId holding its set number,
        // nominal and weight number.
        if (point is not null)
        {
            point.Load = new TestLoad
            {
                Cmv = notification.TestLoad.Cmv.ToDisplay(),
                Load = notification.TestLoad.TestLoad.ToDisplay(),
                UsedWeightIds = new Collection<WeightId>(notification.TestLoad.UsedWeights.Select(x => new WeightId
                {
                    EquipNo = x.WeightSetNumber.Value,
                    Nominal = x.Nominal,
                    WeightNo = x.WeightNo,
                }).ToList()),
            };
        }

        // Set runs even when no point was found, so the unchanged certificate is still written
        // back.
        await storageResolver.Set(storage, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Records the same load in the audit log, in a per-stage entry kept apart from the
    /// certificate's point.
    /// </summary>
    protected override async Task DoUpdateAudit(
        EccentricityPointLoadChangedEvent notification,
        IModelStorageResolver<Models.Audit.AuditLog> storageResolver,
        CancellationToken cancellationToken)
    {
        if (notification is null)
        {
            throw new ArgumentNullException(nameof(notification));
        }

        if (storageResolver is null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        AuditLog log = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
        if (notification.PointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
        {
            // The entry is created only when missing. The TestId from the first event for this
            // stage therefore stays, even if a later event carries another test id, and an
            // existing entry keeps its PointLog.
            log.EccentricityLogAsFound ??= new()
            {
                TestId = notification.PointId.TestId.Id,
                PointLog = new()
            };

            // Only the point log's Load is assigned here; the rest of the entry is left as it was.
            log.EccentricityLogAsFound.PointLog.Load = _typeMapper.Map<TestLoadDto, Models.Common.TestLoad>(notification.TestLoad);
        }
        else
        {
            // Same first-use creation as the as-found branch; every stage other than AsFound lands
            // here.
            log.EccentricityLogAsLeft ??= new()
            {
                TestId = notification.PointId.TestId.Id,
                PointLog = new()
            };

            log.EccentricityLogAsLeft.PointLog.Load = _typeMapper.Map<TestLoadDto, Models.Common.TestLoad>(notification.TestLoad);
        }

        await storageResolver.Set(log, cancellationToken).ConfigureAwait(false);
    }
}
