/*
 * Adds the linearity points carried by a point-added event to the stored certificate.
 * DoUpdateStorage receives a resolver for the certificate, loads it, maps each point DTO into a
 * model point on the test that point names, and writes the whole certificate back once. No audit
 * update is overridden here.
 */
#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers;

public class LinearityPointAddedNotificationHandler : UpdateStorageNotificationHandler<LinearityPointAddedEvent>
{
    private readonly ITypeMapper _typeMapper;

    public LinearityPointAddedNotificationHandler(IStorageRegistry storageRegistry, ITypeMapper typeMapper)
        : base(storageRegistry)
    {
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    protected override async Task DoUpdateStorage(LinearityPointAddedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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
            // The point's TestId selects the test, and the ! asserts that it exists, so each
            // incoming point must belong to a test already on the certificate. The mapped point is
            // appended, not merged, so adding a point number that is already there leaves two
            // entries.
            certificate.Tests.FindTest(point.PointId.TestId)!.Points.Add(_typeMapper.Map<LinearityTestPointDto, LinearityTestPoint>(point));
        }

        // The certificate is written back once, after all points have been added. A failure part
        // way through the loop therefore writes nothing.
        await storageResolver
            .Set(certificate, cancellationToken)
            .ConfigureAwait(false);
    }
}
