/*
 * Copies a new title onto a repeatability test in the stored certificate and saves the
 * certificate. The test is found by the event's TestId, and a missing test leaves the certificate
 * as it was.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events.Handlers;

public class RepeatabilityTestTitleChangedNotificationHandler : UpdateStorageNotificationHandler<RepeatabilityTestTitleChangedEvent>
{
    public RepeatabilityTestTitleChangedNotificationHandler(IStorageRegistry storageRegistry)
        : base(storageRegistry)
    {
    }

    protected override async Task DoUpdateStorage(RepeatabilityTestTitleChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

        // The lookup uses the full test id, which includes the stage, and may return null.
        var test = certificate.Tests.FindRepeatabilityTest(notification.TestId);

        if (test != null)
        {
            // The title is replaced as given. A null title in the event also replaces the current
            // one.
            test.Title = notification.TestTitle;
        }

        await storageResolver
            .Set(certificate, cancellationToken)
            .ConfigureAwait(false);
    }
}
