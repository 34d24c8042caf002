using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Sensitivity.Events.Handlers;

/// <summary>
/// Keeps the stored sensitivity test's result in step with its point, as the linearity test's handler does (FindTest
/// finds both): without it the file kept the result the test had when it was set up.
/// </summary>
public class SensitivityTestResultChangedNotificationHandler : UpdateStorageNotificationHandler<SensitivityTestResultChangedEvent>
{
    private readonly IEnumMapper _enumMapper;

    public SensitivityTestResultChangedNotificationHandler(IStorageRegistry storageRegistry, IEnumMapper enumMapper)
        : base(storageRegistry)
    {
        _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
    }

    protected override async Task DoUpdateStorage(SensitivityTestResultChangedEvent notification,
        IModelStorageResolver<Models.EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
        Models.EpCertificate storage = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
        var test = storage.Tests.FindTest(notification.TestId);
        if (test is not null)
        {
            test.Result = _enumMapper.Convert<Shared.Enums.TestResult, Models.Common.TestResult>(notification.Result);
        }

        await storageResolver.Set(storage, cancellationToken).ConfigureAwait(false);
    }
}
