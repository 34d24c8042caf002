/*
 * Writes a complete linearity test from the event into the stored certificate, replacing whatever
 * linearity test that stage held before. It first makes sure the containers exist, Tests and then
 * the execution for the event's stage, so the final assignment has a target. It then builds the
 * storage test from the DTO: source and result go through the enum mapper, each point through the
 * type mapper, and the test id is copied. The certificate is then written back through the
 * resolver.
 */
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events.Handlers;

/// <summary>
/// Обработчик уведомления о заполнении теста поверки линейности.
/// </summary>
public class LinearityTestSetNotificationHandler : UpdateStorageNotificationHandler<LinearityTestSetEvent>
{
    /// <summary>
    /// Maps each LinearityTestPointDto to a storage LinearityTestPoint.
    /// </summary>
    private readonly ITypeMapper _typeMapper;

    /// <summary>
    /// Converts TestSource and TestResult from the shared enums to the storage model's enums.
    /// </summary>
    private readonly IEnumMapper _enumMapper;

    /// <inheritdoc/>
    public LinearityTestSetNotificationHandler(
        IStorageRegistry storageRegistry,
        ITypeMapper typeMapper,
        IEnumMapper enumMapper)
        : base(storageRegistry)
    {
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
    }

    /// <inheritdoc/>
    protected override async Task DoUpdateStorage(
        LinearityTestSetEvent notification,
        IModelStorageResolver<EpCertificate> storageResolver,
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

        EpCertificate storage = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
        // A certificate with no tests yet gets an empty details object before any stage is
        // touched.
        if (storage.Tests is null)
        {
            storage.Tests = new TestsDetails();
        }

        // Only the execution for the event's stage is created; the other stage stays null if it
        // was never set. For example, an AsLeft event on a fresh certificate creates Tests and
        // Tests.AsLeft and leaves AsFound null.
        if (notification.Test.TestId.Stage == CertificateStage.AsFound && storage.Tests.AsFound is null)
        {
            storage.Tests.AsFound = new TestExecution();
        }

        if (notification.Test.TestId.Stage == CertificateStage.AsLeft && storage.Tests.AsLeft is null)
        {
            storage.Tests.AsLeft = new TestExecution();
        }

        // Points keep the order of the DTO list; an empty list gives an empty collection.
        var test = new LinearityTest
        {
            Source = _enumMapper.Convert<TestSource, Models.Common.TestSource>(notification.Test.TestSource),
            Points = new Collection<LinearityTestPoint>(notification.Test.Points
                .Select(x =>
                {
                    return _typeMapper.Map<LinearityTestPointDto, LinearityTestPoint>(x);
                }).ToList()),
            Result = _enumMapper.Convert<TestResult, Models.Common.TestResult>(notification.Test.Result),
            TestId = notification.Test.TestId.Id,
        };
        // The new test replaces the stage's previous one instead of being merged, so points absent
        // from the event are gone after this.
        if (notification.Test.TestId.Stage == CertificateStage.AsFound)
        {
            storage.Tests.AsFound.Linearity = test;
        }
        else
        {
            storage.Tests.AsLeft.Linearity = test;
        }

        await storageResolver.Set(storage, cancellationToken).ConfigureAwait(false);
    }
}
