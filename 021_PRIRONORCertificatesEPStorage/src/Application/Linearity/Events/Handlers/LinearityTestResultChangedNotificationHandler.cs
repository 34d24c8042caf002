/*
 * Stores a changed linearity test result in the certificate. The test is located by the event's
 * test id, and its result is converted from the shared enum to the storage model's enum. The
 * certificate is then written back through the resolver.
 */
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers;

/// <summary>
/// Обработчик события об изменении результата поверки. 
/// </summary>
public class LinearityTestResultChangedNotificationHandler : UpdateStorageNotificationHandler<LinearityTestResultChangedEvent>
{
    /// <summary>
    /// Converts Shared.Enums.TestResult values to Models.Common.TestResult; the constructor rejects
    /// null.
    /// </summary>
    private readonly IEnumMapper _enumMapper;

    /// <inheritdoc/>
    public LinearityTestResultChangedNotificationHandler(
        IStorageRegistry storageRegistry,
        IEnumMapper enumMapper)
        : base(storageRegistry)
    {
        _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
    }

    /// <inheritdoc/>
    protected override async Task DoUpdateStorage(
        LinearityTestResultChangedEvent notification,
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
        // FindTest receives the whole test id from the event, so that id alone decides which
        // stored test receives the result.
        var test = storage.Tests.FindTest(notification.TestId);
        // An unknown test leaves the certificate unchanged, yet it is still written back below,
        // unlike the reading handlers, which skip Set when nothing changed.
        if (test is not null)
        {
            test.Result = _enumMapper.Convert<Shared.Enums.TestResult, Models.Common.TestResult>(notification.Result);
        }

        await storageResolver.Set(storage, cancellationToken).ConfigureAwait(false);
    }
}
