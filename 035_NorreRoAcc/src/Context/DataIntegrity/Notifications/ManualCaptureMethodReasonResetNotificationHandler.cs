/*
 * Clears the manual capture method reason on the ACC certificate behind each resolver that the
 * storage registry returns when the reset notification is published. Handle starts one reset per
 * resolver and waits for all of them together through Task.WhenAll. Each reset reads the
 * certificate, creates a new one if none is stored, sets the reason to null and writes it back.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using MediatR;
using PRIRONOR.Certificates.ACC.Models.OrphanData;
using PRIRONOR.Certificates.Shared.Infrastructure;

// ReSharper disable once CheckNamespace
namespace NorreRo.Acc.Context.DataIntegrity.Notifications;

/// <summary>
/// The handler of <see cref="ManualCaptureMethodReasonResetNotification" />.
/// </summary>
[UsedImplicitly]
public sealed class ManualCaptureMethodReasonResetNotificationHandler : INotificationHandler<ManualCaptureMethodReasonResetNotification>
{
    private readonly IStorageRegistry _storage;

    /// <param name="storage">Certificate storage</param>
    /// <exception cref="ArgumentNullException"><paramref name="storage"/> is null</exception>
    public ManualCaptureMethodReasonResetNotificationHandler(IStorageRegistry storage)
    {
        _storage = storage ?? throw new ArgumentNullException(nameof(storage));
    }

    /// <inheritdoc cref="INotificationHandler{TNotification}.Handle" />
    public Task Handle(ManualCaptureMethodReasonResetNotification notification, CancellationToken cancellationToken) =>
        Task.WhenAll(_storage.GetRegisteredResolvers<AccCertificate>()
            .Select(r => ResetManualReason(notification, r, cancellationToken)));

    private async Task ResetManualReason(
        ManualCaptureMethodReasonResetNotification notification,
        IModelStorageResolver<AccCertificate> resolver,
        CancellationToken cancellationToken)
    {
        // Because this method is async, a null notification faults the returned task and surfaces
        // through Task.WhenAll; with no registered resolvers, the check never runs.
        if (notification is null) throw new ArgumentNullException(nameof(notification));

        // A missing certificate becomes an empty one, so a reset certificate is still stored.
        var certificate = (await resolver.Get(cancellationToken).ConfigureAwait(false)) ?? new AccCertificate();
        certificate.ManualCaptureMethodReason = null;
        // The cleared reason persists only once Set finishes.
        await resolver.Set(certificate, cancellationToken).ConfigureAwait(false);
    }
}
